using UnityEngine;

/// <summary>
/// Plain holder on each bottom button; it has no logic.
/// </summary>
public class ButtonClass : MonoBehaviour {

	public UISprite uiSprite;
	public BoxCollider uiBtnCollider;
}
