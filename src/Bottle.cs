using UnityEngine;
using System.Collections;

/// <summary>
/// One of ScatterBonus's five bottles; bottle i holds multiplier bonusScore[i].
/// </summary>
public class Bottle : MonoBehaviour {

	public int index;			// 0..4, its place in ScatterBonus._bottle
	public UISprite sprite;
	public UILabel label;		// shows the multiplier once revealed
	public bool isPlay;

	int[] bonusScore = new int[] { 1, 2, 3, 5, 10 };
	bool fast;

	public void FastBottleBomb()
	{
		fast = true;
	}

	public void BottleBomb()
	{
		StartCoroutine(PlayFrames(true));
	}

	public void BottleSelect()
	{
		label.text = "x" + bonusScore[index];
		isPlay = true;
		StartCoroutine(PlayFrames(false));
	}

	// A burst ends hidden and counted in ScatterBonus.complete; a reveal stays on its last frame.
	IEnumerator PlayFrames(bool bomb)
	{
		ScatterBonus bonus = ScatterBonus._instance;
		bonus.AudioPlay(bonus.sound[bomb ? 0 : 1]);
		sprite.atlas = LoadAnimationImage._instance._bottleAtlas[index];

		for (int i = 0; i < 5; i++) {
			sprite.spriteName = "frame_" + i;
			if (!fast)
				yield return new WaitForSeconds(0.08f);
		}

		if (bomb) {
			sprite.enabled = false;
			bonus.complete++;
		}
	}
}
