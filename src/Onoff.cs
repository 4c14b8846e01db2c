/*
 * Blinks a sprite on and off every half second.
 */
using UnityEngine;
using System.Collections;

public class Onoff : MonoBehaviour {
	public UISprite target;
	
	bool flag;
	public void StartOnoff()
	{
		// Stopping by name first keeps a second call from running two blink loops that fight each
		// other.
		StopCoroutine("_startOnoff");
		flag = true;
		target.enabled = flag;
		StartCoroutine("_startOnoff");
	}
	/// <summary>
	/// The first pass shows the sprite, and each later pass flips it. It loops until stopped by
	/// name or until the object is disabled.
	/// </summary>
	IEnumerator _startOnoff()
	{
		while (true) 
		{
			target.enabled = flag;
			flag = !flag;
			yield return new WaitForSeconds(0.5f);
		}
	}
}
