using UnityEngine;

// Plain holder on each bottom button; it has no logic.
public class ButtonClass : MonoBehaviour {

	public UISprite uiSprite;
	public BoxCollider uiBtnCollider;
}
