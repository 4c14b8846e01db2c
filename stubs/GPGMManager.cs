// Stands in for the Google Play Games / Facebook sign-in manager: no network, signs in at once.
using UnityEngine;

public class GPGMManager : MonoBehaviour {

	public static GPGMManager _instance;
	public System.Action _callback;

	void Awake()
	{
		_instance = this;
	}

	public void GoogleLogin()
	{
		Login("Google");
	}

	public void FaceBookLogin()
	{
		Login("Facebook");
	}

	void Login(string service)
	{
		Debug.Log("GPGMManager: " + service + " sign-in");
		if (_callback != null)
			_callback();
	}
}
