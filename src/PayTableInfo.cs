/*
 * Fills the pay-table labels with payouts scaled by the bet and hides the table on close. The
 * first instance is kept in the static _instance.
 */
using UnityEngine;

public class PayTableInfo : MonoBehaviour {
	public static PayTableInfo _instance;
	public UILabel[] _lblList;
	public UILabel _centerMsg;
	public UILabel _freeMsg;
	public GameObject _table;

	/// <summary>
	/// Pay-table rows shown, in label order; labels 0 to 14 come from the first five rows and
	/// labels 15 to 22 come from the last two.
	/// </summary>
	int[] indexArray = new int[]{0,4,6,8,9,11,12};

	void Awake () {
		if (_instance == null) 
		{
			_instance = this;
		}
	}

	public void PayTableInit(int bet)
	{
	   	for(int i=0; i<3; i++)
	   	{
	   		// Each of the first five rows fills three labels from columns 2 to 4. For example, an
	   		// entry of 50 at bet 100 shows "5,000", while the format "#,###" shows a zero payout
	   		// as an empty label.
	   		_lblList[i].text = (SlotMachine._instance.payData.table[indexArray[0],i+2]*bet).ToString("#,###");
	   	}
	   	for(int i=0; i<3; i++)
	   	{
	   		_lblList[i+3].text = (SlotMachine._instance.payData.table[indexArray[1],i+2]*bet).ToString("#,###");
	   	}
	   	for(int i=0; i<3; i++)
	   	{
	   		_lblList[i+6].text = (SlotMachine._instance.payData.table[indexArray[2],i+2]*bet).ToString("#,###");
	   	}
	   	for(int i=0; i<3; i++)
	   	{
   		_lblList[i+9].text = (SlotMachine._instance.payData.table[indexArray[3],i+2]*bet).ToString("#,###");
	   	}
	   	for(int i=0; i<3; i++)
	   	{
	   		_lblList[i+12].text = (SlotMachine._instance.payData.table[indexArray[4],i+2]*bet).ToString("#,###");
	   	}
	   	for(int i=0; i<4; i++)
	   	{
	   		// The last two rows fill four labels each from columns 1 to 4.
	   		_lblList[i+15].text = (SlotMachine._instance.payData.table[indexArray[5],i+1]*bet).ToString("#,###");
	   	}
	   	for(int i=0; i<4; i++)
	   	{
	   		_lblList[i+19].text = (SlotMachine._instance.payData.table[indexArray[6],i+1]*bet).ToString("#,###");
	   	}
	}
	public void CloseBtn()
	{
		_table.SetActive(false);
	}
}
