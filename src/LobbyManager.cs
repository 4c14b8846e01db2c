/*
 * Runs the lobby screen: money, level, XP, a timed bonus, and a paged scroll view of game menus.
 * Start hooks the scroll callbacks, counts pages from the buttons, and loads all saved values from
 * GlobalVarManager in order. It waits one frame before moving to the saved page. Setters write
 * every change back to GlobalVarManager. Dragging snaps to the nearest page, and a page chosen
 * through GoMenu loads its game scene once scrolling stops.
 */
using UnityEngine;
using System.Collections;

public class LobbyManager : MonoBehaviour {
	public UILabel moneyLabel;
	public UILabel levelLabel;
	public UILabel xpLabel;
	public UILabel bonusLabel;
	public UISprite xpBar;
	
	public int money;
	public int level;
	public int xp;
	public int xpMax;
	public int bonusMoney = 2000;
	public AudioSource cashSound;
	public CoinDrop coinDrop;
	public Transform panelPager;
	Vector3 panelPos;
	/// <summary>
	/// Width of one page in the pager's local units; page n rests at panelPos minus n times width
	/// on x.
	/// </summary>
	float width = 328;
	
	System.DateTime bonusTime;
	/// <summary>
	/// Page picked through GoMenu. The value -1 means none, so stopping the scroll loads no scene
	/// until a menu is picked.
	/// </summary>
	int clickedMenu = -1;
	
	int index;
	int pageTotal;
	
	public int tweenMoney;
	
	IEnumerator Start () {
		var scrollView = panelPager.GetComponent<UIScrollView>();
		scrollView.onMomentumMove += OnMomentumMove;
		scrollView.onStoppedMoving += OnStoppedMoving;
		panelPos = panelPager.localPosition;
		
		var btnList = panelPager.GetComponentsInChildren<UIButton>();
		pageTotal = btnList.Length;
		
		InitMoney();
		// InitLevel must run before InitXp, because InitXp divides by the xpMax that SetLevel
		// computes.
		InitLevel();
		InitXp();
		InitTime();
		
		yield return null;
		InitMenu();
	}
	
	//머니--------
	void InitMoney()
	{
		money = GlobalVarManager.instance.GetCoinValue();
		SetMoney(money);
	}
	
	void TweenMoneyUpdate()
	{
		moneyLabel.text = tweenMoney.ToString("#,##0");
	}
	
	void TweenMoney(int val, Holoville.HOTween.EaseType easeType)
	{
		var tParams = new Holoville.HOTween.TweenParms();
		tParams.Prop("tweenMoney", val);
		tParams.Ease(easeType);
		tParams.OnUpdate(TweenMoneyUpdate);
		
		Holoville.HOTween.HOTween.To(this, 0.5f, tParams);
	}
	
	/// <summary>
	/// tweenMoney takes the old amount before money is overwritten, so the label counts up from the
	/// old value. For example, it goes from 1,000 to 3,000 over 0.5 seconds when a 2000 bonus is
	/// added.
	/// </summary>
	void SetMoney(int val, bool isFx)
	{
		GlobalVarManager.instance.SetCoinValue(val);
		
		tweenMoney = money;
		money = val;
		
		if (isFx) {
			TweenMoney(money, Holoville.HOTween.EaseType.EaseOutQuad);
		} else {
			moneyLabel.text = val.ToString("#,##0");
		}
	}
	
	void SetMoney(int val)
	{
		money = val;
		moneyLabel.text = val.ToString("#,##0");
		
		GlobalVarManager.instance.SetCoinValue(val);
	}
	
	//레벨
	void InitLevel()
	{
		level = GlobalVarManager.instance.GetLevelValue();
		SetLevel(level);
	}
	
	void SetLevel(int val)
	{
		// XP needed per level grows with the log of the level. For example, level 1 gives
		// floor(100000 × ln(1.0125)) = 1242, and level 10 gives floor(100000 × ln(1.2375)) =
		// 21309.
		xpMax = Mathf.FloorToInt(100000 * Mathf.Log(((val - 0.5f)) / 40f + 1f));
		level = val;
		levelLabel.text = val.ToString();
		
		GlobalVarManager.instance.SetLevelValue(val);
	}
	
	//xp
	void InitXp()
	{
		xp = GlobalVarManager.instance.GetXpValue();
		xpBar.fillAmount = (float)xp / xpMax;
		SetXp(xp);
	}
	
	void SetXp(int val)
	{
		xp = val;
		xpLabel.text = val.ToString("#,##0");
		
		GlobalVarManager.instance.SetXpValue(val);
	}
	
	//스크롤뷰 Callback
	void OnMomentumMove()
	{
		// The offset is clamped to the last page and rounded to the nearest page. With width 328
		// and five pages, x -500 gives 500/328 = 1.52, which is page 2.
		var scrollLocX = Mathf.Clamp(Mathf.Abs(panelPager.localPosition.x), 0, (pageTotal-1) * width);
		var page = Mathf.RoundToInt(scrollLocX / width);
		if (index != page) 
		{
			MovePanel(page);
		}
		
		index = page;
	}
	void OnStoppedMoving()
	{
		var offsetPos = panelPos - panelPager.localPosition;
		// Page distance of the pager from its resting position, compared with the page picked
		// through GoMenu.
		var offsetIndex = Mathf.Abs(Mathf.RoundToInt(offsetPos.x / width));
		Debug.Log("OnStoppedMoving : "+offsetIndex);
		
		if (clickedMenu == offsetIndex) 
		{
			// The scene name is built from index, not offsetIndex. For example, page 2 loads
			// "Game2".
			Application.LoadLevel("Game"+index);
		}
	}
	
	void NormalMovePanel(int idx)
	{
		var scrollLoc = panelPos - new Vector3(idx * width, 0, 0);
		// A spring strength of 200 snaps to the saved page almost at once, while MovePanel's 8
		// glides there.
		SpringPanel.Begin(panelPager.gameObject, scrollLoc, 200);
		index = idx;
	}
	void MovePanel(int idx)
	{
		var scrollLoc = panelPos - new Vector3(idx * width, 0, 0);
		SpringPanel.Begin(panelPager.gameObject, scrollLoc, 8);
		index = idx;
	}
	
	//스크롤뷰 이전, 다음으로 이동
	public void MovePrev()
	{
		var page = Mathf.Clamp(index - 1, 0, pageTotal-1);
		MovePanel(page);
	}
	
	public void MoveNext()
	{
		var page = Mathf.Clamp(index + 1, 0, pageTotal-1);
		MovePanel(page);
	}
	
	//초기 활성화된 메뉴로 이동
	void InitMenu()
	{
		index = GlobalVarManager.instance.GetMenuValue();
		
		// The saved page is clamped because the stored value may be out of range for the current
		// page count.
		index = Mathf.Clamp(index, 0, pageTotal-1);
		
		Debug.Log("InitMenu : "+index);
		
		NormalMovePanel(index);
	}
	
	void SetMenu(int val)
	{
		index = val;
		GlobalVarManager.instance.SetMenuValue(val);
	}
	
	//2시간 타임
	void InitTime()
	{
		bonusTime = GlobalVarManager.instance.GetDateTimeValue();
	}
	void SetTime(System.DateTime val)
	{
		bonusTime = val;
		GlobalVarManager.instance.SetDateTimeValue(val);
	}
	
	void OnApplicationQuit()
	{
		SetMenu(index);
	}
	
	void GoMenu(int idx)
	{
		clickedMenu = idx;
		SetMenu(idx);
		MovePanel(idx);
	}
	
	public void CorrectBonus()
	{
		// The bonus can be taken only once bonusTime has passed; after that the next one is set
		// two hours ahead.
		if (bonusTime > System.DateTime.Now) {
			return;
		}
		
		SetTime(System.DateTime.Now.AddHours(2));
		SetMoney(money + bonusMoney, true);
		
		cashSound.Play();
		coinDrop.ShowMotion(0);
	}
	
	/// <summary>
	/// Opens a fixed external store page with Application.OpenURL.
	/// </summary>
	public void OpenShop()
	{
		Application.OpenURL("https://www.assetstore.unity3d.com/#!publisher/3842");
	}
	
	void Update () 
	{
		//임시로 로비에서 Back키를 누르면 종료
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		
		//시간표시
		if (bonusTime > System.DateTime.Now) 
		{
			// Only the Hours, Minutes and Seconds parts are shown. For example, 1 h 5 m 9 s left
			// shows "01:05:09".
			var ts = bonusTime - System.DateTime.Now;
			var timeStr = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
			bonusLabel.text = timeStr;
		}
		else 
		{
			bonusLabel.text = bonusMoney.ToString("#,##0");
		}
		
		
	}
	
	/// <summary>
	/// Waits dTime seconds, then invokes the callback once.
	/// </summary>
	IEnumerator DelayAction(float dTime, System.Action callback) 
	{
		yield return new WaitForSeconds(dTime);
		callback();
	}
	
}
