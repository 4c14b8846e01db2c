using UnityEngine;

/// <summary>
/// Red or black: a right pick doubles the stake, a wrong one loses it.
/// </summary>
public class GambleWheel : MonoBehaviour {

	public SlotMachine slotMachine;
	public UILabel stakeLabel;
	public UILabel resultLabel;		// colour the wheel last landed on

	int stake;

	public void InitBet(int val)
	{
		stake = val;
		stakeLabel.text = val.ToString("#,##0");
		resultLabel.text = "";
	}

	public void PickRed()
	{
		Pick(0);
	}

	public void PickBlack()
	{
		Pick(1);
	}

	void Pick(int colour)
	{
		int land = Random.Range(0, 2);
		bool won = land == colour;

		InitBet(won ? stake * 2 : 0);
		resultLabel.text = land == 0 ? "red" : "black";

		if (!won)
			slotMachine.CloseGameble();
	}

	public void Collect()
	{
		slotMachine.PlusMoney(stake);
		stake = 0;
		slotMachine.CloseGameble();
	}
}
