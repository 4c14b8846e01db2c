using UnityEngine;

/// <summary>
/// A bonus balloon: rises from below the reels, pays a few per-line bets when popped.
/// </summary>
public class BalloonObject : MonoBehaviour {

	float speed = 150f;

	public void Init()
	{
		transform.localPosition = new Vector3(Random.Range(-300f, 300f), -400f, 0);
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		pos.y += speed * Time.deltaTime;
		transform.localPosition = pos;

		if (pos.y > 400f)
			Destroy(gameObject);
	}

	void OnClick()
	{
		SlotMachine._instance.SetBalloonScore(SlotMachine._instance.GetTotalBetPerline() * Random.Range(1, 6));
		Destroy(gameObject);
	}
}
