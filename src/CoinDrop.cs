using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The coin shower: the coins fall from where the scene put them, then hide and go back.
/// </summary>
public class CoinDrop : MonoBehaviour {

	public GameObject[] coins;
	Vector3[] starts;

	void Start()
	{
		starts = new Vector3[coins.Length];
		for (int i = 0; i < coins.Length; i++) {
			starts[i] = coins[i].transform.localPosition;
			coins[i].SetActive(false);
		}
	}

	public void ShowMotion(int type)
	{
		for (int i = 0; i < coins.Length; i++) {
			coins[i].SetActive(true);

			// Later coins fall a little slower, so they land one after another; the last one ends the shower.
			TweenParms tParam = new TweenParms().Prop("localPosition", starts[i] - Vector3.up * 600f).Ease(EaseType.EaseOutQuad);
			if (i == coins.Length - 1)
				tParam.OnComplete(OnDoneDrop);
			HOTween.To(coins[i].transform, 1f + 0.05f * i, tParam);
		}
	}

	void OnDoneDrop()
	{
		for (int i = 0; i < coins.Length; i++) {
			coins[i].SetActive(false);
			coins[i].transform.localPosition = starts[i];
		}
	}
}
