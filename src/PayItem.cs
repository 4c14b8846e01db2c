/*
 * Holds one pay-table row's symbol sprite and its payout labels.
 */
using UnityEngine;

public class PayItem : MonoBehaviour {
	
	public UISprite sprite;
	public UILabel[] labels;
}
