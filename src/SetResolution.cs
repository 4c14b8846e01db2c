/*
 * Removes its own component on Start; nothing here reads width or height.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour {
		
	public int width = 480;
	public int height = 800;

	void Start() {
		
		Destroy(this);
	}

}
