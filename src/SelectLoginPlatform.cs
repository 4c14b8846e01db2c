/*
 * Offers a choice of login method. The Google and Facebook options give CloseThis to GPGMManager
 * as its callback before starting that login, so the chooser closes when the login calls back.
 * Guest login closes it at once.
 */
using UnityEngine;

public class SelectLoginPlatform : MonoBehaviour {

	
	public static SelectLoginPlatform _instance;
	
	
	public void CloseThis() {
	
		if ( _instance != null ) {
			_instance = null;		
		}
	
		GameObject.Destroy(gameObject);
	}
	
	public void GoogleLogin()
	{
		if ( GPGMManager._instance != null )
		{
			GPGMManager._instance._callback = CloseThis;
			GPGMManager._instance.GoogleLogin();
			
		}
		
	}
	
	public void FaceBookLogin()
	{
		if ( GPGMManager._instance != null )
		{
			GPGMManager._instance._callback = CloseThis;
			GPGMManager._instance.FaceBookLogin();
	
		}
	}
	
	public void GuestLogin()
	{
		CloseThis();
	}
	
}
