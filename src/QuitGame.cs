/*
 * Drives a quit confirmation dialog. In state 0, confirming quits the application, and in state 1
 * it only closes the dialog. Cancel runs the optional callback and then closes the dialog.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour {
	
	public UILabel _quitMessage;
	
	public System.Action callBack;
	
	int _quitState = 0;
	
	public void init(int state = 0)
	{
		_quitState = state;
		
		// Only state 1 changes the message; state 0 keeps the label's existing text.
		if (state == 1) {
			_quitMessage.text = "Leaving this machine?";
		}
	}
	
	public void StartQuitGame()
	{
		// States other than 0 and 1 make confirm do nothing.
		if (_quitState == 0) 
		{
			Application.Quit();
		}
		else if (_quitState == 1) 
		{		
			Destroy(gameObject);
		}
	}
	
	public void QuitCancle()
	{
		if (callBack != null) {
			callBack();
		}
		
		Destroy(gameObject);
	}
}
