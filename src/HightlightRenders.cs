/*
 * Draws a highlight path as a chain of child line renderers. Start collects the renderers and sets
 * each to two points, so it must run before DrawLines or SetVisible. DrawLines then spans renderer
 * j from path[j] to path[j+1].
 */
using UnityEngine;

public class HightlightRenders : MonoBehaviour {

	public Vector3[] path;

	public LineRenderer[] lineRenderers;
	public int total = 5;
	void Start () 
	{
		// Only renderers present on child objects at Start are collected; later children are not
		// picked up.
		lineRenderers = GetComponentsInChildren<LineRenderer>();
		foreach (LineRenderer render in lineRenderers) 
		{
			render.SetWidth (0.05f, 0.05f);
			render.SetVertexCount (2);
			
		}
	}
	public void DrawLines()
	{
		// path needs at least one more point than there are renderers, because the last renderer
		// reads path[Length].
		for (int j = 0; j < lineRenderers.Length; j++) 
		{
			var render = lineRenderers[j];
			render.enabled = true;
			render.SetPosition(0, path[j]);
			render.SetPosition(1, path[j+1]);
		}
	}
	public void SetVisible(bool on)
	{
		foreach (LineRenderer lineRender in lineRenderers) {
			lineRender.enabled = on;
		}
	}
	// Update is called once per frame
	void Update () {
   
	}
}
