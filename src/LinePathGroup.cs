/*
 * Sets up the twenty pay-line indicators and the shared path texture that shows a single line. It
 * keeps the first instance as a static _instance, which is cleared on destroy.
 */
using UnityEngine;

public class LinePathGroup : MonoBehaviour {
	public static LinePathGroup _instance;
	public GameObject obj;
	private float startPosX = -395f;
	private float endPosX = 395f;
	private float z;
	private float[] startY;
	private float[] endY = new float[]{-92f,-72f,-52f,-32f,-12f,8f,28f,48f,88f,108f,128f,148f,168f,-112f,-132f,-152f,173f,-172f,-192f};
	private int[] startIndex = new int[]{18,9,2,14,11,4,16,13,7,1,6,12,17,5,10,15,3,8,19,20};
	private int[] endIndex = new int[]{18,8,2,14,10,4,16,12,7,1,6,13,17,5,11,15,3,9,19,20};
	public LinePath[] linePath;
	public Sprite[] winline;
	public UITexture _path;
	Vector3 pos = new Vector3(-385f,168f,0f);

	void Awake() {
		if (_instance == null) {
			_instance = this;
		}
	}
	void OnDestroy()
	{
		_instance = null;
	}
	
	void Start () {
		// The sprite sheet must hold at least 40 sprites. Sprite k is the start marker of line k,
		// and sprite k+20 is its end marker.
		Sprite[] obj = Resources.LoadAll<Sprite>("winline/winline20");
		for (int k=0; k<20; k++) {
			linePath[k].start.sprite2D = obj[k];
			linePath[k].end.sprite2D = obj[k+20];
			linePath[k].start.width = 31;
			linePath[k].start.height = 17;
			linePath[k].end.width = 31;
			linePath[k].end.height = 16; 
			UITexture tx = linePath[k].path.GetComponent<UITexture>();
			// Line textures are numbered from 1, so zero-based line k loads "Line/" + (k+1).
			tx.mainTexture = Resources.Load("Line/"+(k+1).ToString()) as Texture;
			tx.width = 784;
			tx.height = 389;
			tx.depth = 98;
			linePath[k].DisPlayLine(false);
			// Row k sits 18.7 units lower than row k-1. The index tables are 1-based line numbers,
			// so row 0 (y 168) holds the start marker of linePath[17] at x -385 and the end marker
			// of linePath[17] at x 385.
			linePath[startIndex[k]-1].start.gameObject.transform.localPosition = new Vector3(pos.x, pos.y-k*18.7f, 0);
			linePath[endIndex[k]-1].end.gameObject.transform.localPosition = new Vector3(-pos.x, pos.y-k*18.7f,0);
		}

	}
	
	/// <summary>
	/// index is zero-based. The texture is loaded even when flag hides the shared path.
	/// </summary>
	public void ShowLinePath(int index, bool flag){
		_path.enabled = flag;
		_path.mainTexture = Resources.Load("Line/"+(index+1).ToString()) as Texture;
	}
	
}
