/*
 * Holds one pay line's start marker, end marker and path graphic. DisPlayLine toggles only the
 * path, while DisPlayItem toggles all three together.
 */
using UnityEngine;

public class LinePath : MonoBehaviour {
	public UI2DSprite start;
	public UI2DSprite end;
	public GameObject path;


	public void DisPlayLine(bool flag){
			path.SetActive(flag);
	}
	public void DisPlayItem(bool flag){
		start.gameObject.SetActive(flag);
		end.gameObject.SetActive(flag);
		path.SetActive(flag);
	}
}
