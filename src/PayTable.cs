using UnityEngine;

/// <summary>
/// One PayItem per symbol: its sprite and what it pays for 5, 4, 3 (and 2) on a line.
/// </summary>
public class PayTable : MonoBehaviour {

	public string[] sprites;

	public void DrawPayTable(GameObject payItemPrefab, UIAtlas atlas)
	{
		PayData payData = SlotMachine._instance.payData;

		for (int i = 0; i < payData.totalSymbols; i++) {
			GameObject obj = NGUITools.AddChild(gameObject, payItemPrefab);
			obj.transform.localPosition = new Vector3((i % 4) * 200 - 300, (i / 4) * -150, 0);

			PayItem item = obj.GetComponent<PayItem>();
			item.sprite.atlas = atlas;
			item.sprite.spriteName = sprites[i];

			// Label n shows column 4-n, e.g. "5  200"; a column that pays nothing leaves it blank.
			for (int n = 0; n < item.labels.Length; n++) {
				int c = 4 - n;
				int pay = c > 0 ? payData.table[i, c] : 0;
				item.labels[n].text = pay > 0 ? (c + 1) + "  " + pay : "";
			}
		}
	}
}
