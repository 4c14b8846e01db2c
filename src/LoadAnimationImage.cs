/*
 * Loads the texture atlases for tiles, long tiles and bottles in Awake and keeps them in public
 * lists for other code to read. It holds the first instance in the static _instance. It also has
 * coroutines that load bottle prefabs from asset bundles through AssetBundleManager. That manager
 * is first pointed at the game's data folder by Initialize, and then LoadAssetAsync is called once
 * per bottle name.
 */
using UnityEngine;
using AssetBundles;
using System.Collections;
using System.Collections.Generic;

public class LoadAnimationImage :MonoBehaviour {
	public static LoadAnimationImage _instance;
	public string loadingGifPath;
	private int[] frame = new int[] {19,19,19,19,19,19,30,30,30,30,30,29,30};
	private int len;
	public List<Texture2D[]> _tileAnimationTexture = new List<Texture2D[]>();
	public List<Texture2D[]> _bottleAnimationTexture = new List<Texture2D[]>();
	public List<Sprite[]> _tileAnimationSprite = new List<Sprite[]>();
	private List<Texture2D> gifFrames = new List<Texture2D>();
	public List<UIAtlas> _tileAtlas = new List<UIAtlas>();
	public List<UIAtlas> _tileLongAtlas = new List<UIAtlas>();
	public List<UIAtlas> _bottleAtlas = new List<UIAtlas>();
	public float speed = 1;
	/// <summary>
	/// The multipliers in the bottle atlas names, giving bottle_x1, bottle_x2, bottle_x3, bottle_x5
	/// and bottle_x10.
	/// </summary>
	private int[] bottle = new int[] {1,2,3,5,10};

	private string path = string.Empty;
	private string assetBundleName = "bottle";
	private string assetName = "bottle_x";
	
	void Awake () {
		var loadGifPath = "/Resources/GIF/";
		if (_instance == null) {
			_instance = this;
		}
		
		path = System.IO.Path.Combine(Application.dataPath, "Resources/bottle"); 

		for(int i=0; i<13; i++)
		{
			GetAtlas("TileAtlas_"+i.ToString(),_tileAtlas);
		}
		
		for(int j=0; j<5; j++)
		{
			GetAtlas("bottle_x"+bottle[j].ToString(),_bottleAtlas);
		}
		// Long tiles exist only for tiles 6 to 12, so _tileLongAtlas[0] belongs to tile 6.
		for(int k=6; k<13; k++)
		{
			GetAtlas("TileAtlas_long_"+k.ToString(),_tileLongAtlas);
		}
		
	}
	void GetAtlas(string _path, List<UIAtlas> _atlas)
	{
		// Resources.Load returns null for a missing asset. That null is still added, so list
		// positions stay matched to tile numbers.
		var atlas = Resources.Load(_path,typeof(UIAtlas)) as UIAtlas;
		_atlas.Add(atlas);
		
	}

	void OnDestroy()
	{
		_instance = null;
	}
	
	void GetBottleAsset () {
		StartCoroutine(Initialize());

		for(int i=0; i<5; i++)
		{
			assetName = "bottle_x"+bottle[i].ToString();
			// The coroutine body runs to its first yield inside StartCoroutine, so each load reads
			// assetName before the next loop pass overwrites it.
			StartCoroutine("AssetBundleLoad");
		}
	}
	
	protected IEnumerator Initialize()
	{
		// Don't destroy this gameObject as we depend on it to run the loading script.
		DontDestroyOnLoad(gameObject);
		AssetBundleManager.SetSourceAssetBundleURL(Application.dataPath + "/");
		
		// Initialize asset bundle module
		AssetBundleLoadManifestOperation request = AssetBundleManager.Initialize();
		if (request != null)
			yield return StartCoroutine(request);
	}
	
	IEnumerator AssetBundleLoad () 
	{
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
		// A null request means no load operation was created, so the coroutine ends without
		// logging.
		if (request == null)
		{
			yield break;
		}
		yield return StartCoroutine(request);
		GameObject prefab = request.GetAsset<GameObject>();
		
		Debug.Log(prefab.name);
	}
	
	IEnumerator LoadAssetBundle() {		
		WWW assetBundle = new WWW ("file://" + path);
		yield return assetBundle;
		Instantiate(assetBundle.assetBundle.mainAsset);
	}
	
}
