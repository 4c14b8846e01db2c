/*
 * Flashes a reel's box highlight. Awake finds the BoxFx and LineFx child sprites and hides the
 * box, and OnFx then fades the box in and out before hiding it again.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ReelFx : MonoBehaviour {
	
	Transform tr;
	UISprite boxSprite;
	UISprite lineSprite;
	
	void Awake () {
		tr = transform;
		// Throws if the child named BoxFx or LineFx is missing, since GetComponent is called on
		// the result.
		boxSprite = tr.FindChild("BoxFx").GetComponent<UISprite>();
		lineSprite = tr.FindChild("LineFx").GetComponent<UISprite>();
		
		OffFx();
	}
	
	public void OnFx()
	{
		boxSprite.color = new Color(1, 1, 1, 0);
		boxSprite.enabled = true;
		
		var tParam = new TweenParms();
		tParam.Prop("color", new Color(1, 1, 1, 0.8f));
		tParam.Ease(EaseType.Linear);
		// Four yoyo loops of 0.5 seconds each fade in, out, in and out, ending transparent after 2
		// seconds. Then OffFx disables the sprite.
		tParam.Loops(4, LoopType.Yoyo);
		tParam.OnComplete(OnDoneTweenAlpha);
		
		HOTween.To(boxSprite, 0.5f, tParam);
	}
	
	void OnDoneTweenAlpha()
	{
		OffFx();
	}
	
	public void OffFx()
	{
		boxSprite.enabled = false;
	}
	
	void Update () {
	
	}
	
	IEnumerator DelayAction(float dTime, System.Action callback) {
		yield return new WaitForSeconds(dTime);
		callback();
	}
}
