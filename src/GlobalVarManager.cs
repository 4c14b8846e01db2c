using UnityEngine;

/// <summary>
/// The player's saved state, always read from and written to PlayerPrefs.
/// </summary>
public class GlobalVarManager {

	static GlobalVarManager _instance;

	public static GlobalVarManager instance {
		get {
			if (_instance == null)
				_instance = new GlobalVarManager();
			return _instance;
		}
	}

	public int GetCoinValue()
	{
		return PlayerPrefs.GetInt("coin", 10000);
	}
	public void SetCoinValue(int val)
	{
		PlayerPrefs.SetInt("coin", val);
	}

	public int GetLevelValue()
	{
		return PlayerPrefs.GetInt("level", 1);
	}
	public void SetLevelValue(int val)
	{
		PlayerPrefs.SetInt("level", val);
	}

	public int GetXpValue()
	{
		return PlayerPrefs.GetInt("xp", 0);
	}
	public void SetXpValue(int val)
	{
		PlayerPrefs.SetInt("xp", val);
	}

	public int GetMenuValue()
	{
		return PlayerPrefs.GetInt("menu", 0);
	}
	public void SetMenuValue(int val)
	{
		PlayerPrefs.SetInt("menu", val);
	}

	// Next bonus time, kept as ticks; unset means DateTime.MinValue, so the bonus is ready.
	public System.DateTime GetDateTimeValue()
	{
		return new System.DateTime(long.Parse(PlayerPrefs.GetString("bonusTime", "0")));
	}
	public void SetDateTimeValue(System.DateTime val)
	{
		PlayerPrefs.SetString("bonusTime", val.Ticks.ToString());
	}
}
