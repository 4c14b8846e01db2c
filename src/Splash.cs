/*
 * Keeps the screen awake during the splash, shows the skip control after 1.5 seconds, and loads
 * scene 1 when SkipScene is called.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {


	public GameObject _skip;
	GameObject _quitGame;

	IEnumerator Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		yield return new WaitForSeconds(1.5f);

	
		_skip.SetActive(true);
		yield return null;

	}

	void Update()
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape adds the quit prefab under the Camera object only once; later presses find it
			// already cached.
			if(_quitGame == null)
			{
				GameObject quit = Resources.Load("Prefab/QuitGame") as GameObject;
				
				_quitGame = NGUITools.AddChild(GameObject.Find("Camera"), quit);
			}
		}
	}
	
	public GameObject _selectLogin;
	GameObject SelectLogin;

	public void SkipScene()
	{
		Debug.Log("SDFS");
		Application.LoadLevel(1); 

	}

	IEnumerator _skipScene()
	{
		yield return null;
		
	}


}
