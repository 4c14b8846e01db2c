/*
 * Slides this object right at 700 units per second while isStop is false. Once x passes 700 it
 * jumps back to -700 and stops itself, so each trigger gives one pass of about two seconds.
 */
using UnityEngine;

public class MoveSprite : MonoBehaviour {
	
	public bool isStop = true;
	Transform tf;
	
	void Start () {
		tf = transform;
	}
	
	void Update () {
		if (isStop) {
			return;
		}
		
		var locPos = tf.localPosition;
		locPos.x += Time.deltaTime * 700;
		if (locPos.x > 700) {
			locPos.x = -700;
			isStop = true;
		}
		tf.localPosition = locPos;
	}
}
