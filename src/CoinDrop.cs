using UnityEngine;
using Holoville.HOTween;

// The coin shower: the coins fall from where the scene put them, then hide and go back.
public class CoinDrop : MonoBehaviour {

	public GameObject[] coins;

	void Start()
	{
		foreach (GameObject coin in coins)
			coin.SetActive(false);
	}

	public void ShowMotion(int type)
	{
		for (int i = 0; i < coins.Length; i++) {
			GameObject coin = coins[i];
			Vector3 from = coin.transform.localPosition;
			coin.SetActive(true);

			// Later coins fall a little slower, so they land one after another.
			HOTween.To(coin.transform, 1f + 0.05f * i, new TweenParms()
				.Prop("localPosition", from - Vector3.up * 600f)
				.Ease(EaseType.EaseOutQuad)
				.OnComplete(() => {
					coin.SetActive(false);
					coin.transform.localPosition = from;
				}));
		}
	}
}
