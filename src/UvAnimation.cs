/*
 * Scrolls the renderer's main texture every frame while the renderer is enabled.
 */
using UnityEngine;

public class UvAnimation : MonoBehaviour {

	private Renderer mRenderer;
	public Vector2 speed = new Vector2(1, 0);

	void Start()
	{
		mRenderer = GetComponent<Renderer>();
	}
	

	void Update () 
	{
		if(mRenderer.enabled == true)
		{
			// The offset moves against speed: (1, 0) shifts it by -1 in x per second.
			mRenderer.material.mainTextureOffset -= speed * Time.deltaTime;
		}
	}

}
