/*
 * Runs a five-reel, twenty-payline slot game in Unity, using NGUI widgets and HOTween tweens: it
 * builds the reels, takes the bet, spins, scores the visible three-row window, animates wins and
 * pays them into the balance. Each press goes through StateChange, whose stateCount moves from 0
 * (spin) to 1 (stop) to 2 (collect) and back. Spin charges the bet and DoRoll starts the reels;
 * DoneRoll handles each stopped reel, and the last one triggers FindMatch after a short delay.
 * FindMatch fills the shared win lists and starts DisplayNormal or DisplayFreeGame, which cycle
 * the highlights and may raise autoWaiting so the _autoWaiting loop presses again. Three or more
 * scatters start or extend twelve free games; their wins build up in bonusModeScore and are paid
 * in one amount when the games run out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Random = UnityEngine.Random;

/// <summary>
/// Single scene controller; other components reach it through _instance, and each reel and tile
/// gets a back reference when InitArena creates it.
/// </summary>
public class SlotMachine : MonoBehaviour {

	/// <summary>
	/// Only the first Awake sets it, but any OnDestroy clears it.
	/// </summary>
	public static SlotMachine _instance;

	public int stageNo = 1;			// 0-normal / 1-medium / 2-hard

	/// <summary>
	/// Created in Start from stageNo; supplies the symbol counts, the payline row table, the pay
	/// table and the betting steps.
	/// </summary>
	public PayData payData;
	public GameObject machine;
	public GameObject cellItemPrefab;
	public GameObject payItemPrefab;
	public GameObject lineItemPrefab;
	/// <summary>
	/// Filled in InitArena with every Tile under this object, across all reels.
	/// </summary>
	public Tile[] items;

	public bool isAuto;		// 자동 게임 여부

	[System.NonSerialized]
	public bool Gamedisable = false;
	[System.NonSerialized]
	public bool isGamePlaying = false;	// reels spin 여부

	public AudioSource spinSound;
	public AudioSource stopSound;
	public AudioSource cashSound;
	public AudioSource scatterSound;
	public AudioSource levelUpSound;
	public AudioSource freeSpinsSound;

	public AudioSource dramaSound;

	public HightlightRenders highlightLine;
	public CoinDrop coinDrop;

	/// <summary>
	/// One Line per reel, indexed 0 to 4 from left to right; each holds totalCell tiles stacked
	/// upward, and items[2] to items[4] form the visible window that scoring and highlighting read.
	/// </summary>
	Line[] lineList;
	ReelFx[]	reelFxList;

	/// <summary>
	/// Counts the scatters in the visible rows as the reels stop; DoRoll resets it, and the win
	/// display reads it to choose the long animation and the clip.
	/// </summary>
	int totalScatter;

	/// <summary>
	/// Sum of pay-table values for the current round, already multiplied by the free game
	/// multiplier but not yet by the line bet; Spin and PlaySpin reset it.
	/// </summary>
	int totalScore;

	/// <summary>
	/// Index into payData.betting; PlusBet and MinusBet wrap it around.
	/// </summary>
	int betIndex;
	public int level;
	public int xp;
	public int xpMax;

	int totalLine = 5;	// 출력 라인 수
	int totalCell = 7;	// 세로 개수

	/// <summary>
	/// Awake replaces the inspector value with 130 per side, and InitArena uses the y size as the
	/// spacing between stacked tiles.
	/// </summary>
	public Vector3 cellSize = new Vector3(135, 135, 1);	// 개별 무늬 크기
	public Vector3 cellScale = new Vector3(1, 1, 1);    // 개별 무늬의 기본 스케일
	public Vector3 fixPosition = new Vector3(0, 25, 0);	// 가로축 이동으로 잘못 출력되는 부분 보정
	float[] cellXpos = new float[5] { -287, -143, 0, 140, 280 };	// 컨베이어 벨트 X좌표 ( 왼쪽 -> 오른쪽)
	
	public UIEventTrigger spinButton;
	public UISprite bgSpinSprite;
	public UISprite titleSpinSprite;
	public UISprite bgWinBox;

	public UILabel moneyLabel;
	public UILabel levelLabel;
	public UILabel betLabel;
	public UILabel winLabel;

	public UILabel freeSpinsLabel;
	public UILabel levelUpLabel;

	public GameObject freeSpinsObject;

	public GameObject gambleButton;

	public Transform spinLightTransform;
	public Transform miniGamePanel;
	public Transform infoPanel;
	public MoveSprite moveSprite;

	public BoxCollider _btnSpin;

	GambleWheel gambleWheel;
	PayTable payTable;

	Transform cam;

	int totalSymbols;	// 표시되는 심볼 수
	int scatterIndex;	// 스캐터 인덱스
	int wildIndex;		// 와일드 인덱스

	/// <summary>
	/// Free games still owed: each trigger adds 12 and each Spin takes one; the session ends in
	/// FindMatch or DisplayFreeGame once this drops below 1.
	/// </summary>
	int totalFreeSpins;

	/// <summary>
	/// Index into bonusScore, drawn in DoRoll during free games and 0 otherwise, so normal rounds
	/// pay with a multiplier of 1.
	/// </summary>
	int scatterBonusIndex;

	/// <summary>
	/// Balance in credits; SetMoney and SetResultMoney also push it to GlobalVarManager.
	/// </summary>
	int money = 10000;
	/// <summary>
	/// Number of paylines FindMatch scores, and the divisor SetBet uses to turn totalBet into the
	/// per-line bet.
	/// </summary>
	int lanes = 20;

	/// <summary>
	/// Per-line bet from SetBet; every payout multiplies totalScore by it.
	/// </summary>
	int bet = 1;
	/// <summary>
	/// Amount charged per paid spin; Spin, Auto and StateChange refuse to start when money is below
	/// it.
	/// </summary>
	int totalBet = 20;

	GameFlowState currFlow;

	public GameObject _scatterBonusPrefab;
	public ButtonClass[] _btnArray;

	/// <summary>
	/// Folders under Resources/btnSprite, loaded in Start into _btnSpriteGroup in this order.
	/// </summary>
	string[] btnSprtieName = new string[] { "b_start", "b_gamble", "b_paytable", "b_plus", "b_skip", "b_gamble_black", "b_gamble_red" };
	List<Sprite[]> _btnSpriteGroup = new List<Sprite[]>();
	Sprite[] _startSprite;
	Sprite[] _gamebleSprite;
	Sprite[] _plusSprite;
	Sprite[] _infoSprite;

	int ScatterFreeSpinCount = 12;  // freeSpin 고정 게임수

	/// <summary>
	/// Free games granted in the current session and the number already started; _freeMsg shows
	/// them as played / granted.
	/// </summary>
	private int scatterPlayMaxCount;
	private int scatterPlayCount;

	public GameObject betGroup;
	public UILabel _freeMsg;
	public GameObject freeMsgGroup;
	public GameObject _scatterResult;
	public UILabel _resultMsg;

	public GameObject _balloonPrefab;

	[System.NonSerialized]
	public int scatterOn = 0;
	[System.NonSerialized]
	public string localID = "";		// 화면에 표시할 기계 ID
	public UILabel _lblID;

	public UILabel _denom;

	// 이벤트 전송에 사용될 변수
	int gameNum = 5;
	[System.NonSerialized]
	public int denom = 100;

	// 이벤트 전송에 사용될 변수
	int totalWinPoint = 0;

	public UILabel TestLabel;

	// 이벤트 전송에 사용될 변수
	int totalPlaybet = 0;

	/// <summary>
	/// Public because HOTween animates it by name; during a money tween it holds the displayed
	/// balance, while money already holds the target.
	/// </summary>
	public int tweenMoney;

	int winScore;

	/// <summary>
	/// Winning paylines of the last evaluation, in the order found, with 100 appended last as the
	/// scatter entry. typeList and countList hold the symbol and the matched reel count at the same
	/// positions, and they stay aligned only because the scatter entry comes after every payline
	/// entry.
	/// </summary>
	List<int> bingoList;
	List<int> typeList;
	List<int> countList;
	/// <summary>
	/// Indexed by payline number, not by win: it has one entry per payline, holding the length of
	/// the wild run from reel 0, or 0 when reel 0 or reel 1 is not wild.
	/// </summary>
	List<int> wildList;

	/// <summary>
	/// True during free games; it sends FindMatch to DisplayFreeGame and stops Spin from charging
	/// the bet.
	/// </summary>
	bool bonusMode;
	/// <summary>
	/// Free game winnings so far, already multiplied by the line bet; they are paid in one call
	/// when the free games end.
	/// </summary>
	int bonusModeScore = 0;

	// 이벤트 전송에 사용될 변수
	int winCount = 0;
	int loseCount = 0;

	[System.NonSerialized]
	public int balloonOn = 1;

	ScatterBonus scObj;

	/// <summary>
	/// Raised when an auto round is ready for its next press; the _autoWaiting loop clears it and
	/// calls StateChange.
	/// </summary>
	bool autoWaiting;
	/// <summary>
	/// Position in the cycle over bingoList; the display loops treat reaching the list length as
	/// one finished pass.
	/// </summary>
	int highlightCounter;
	/// <summary>
	/// Cleared by ClearHighlight and ClearNormal; RepeatAction, ShowAnimation and the highlight
	/// methods do nothing while it is false.
	/// </summary>
	bool isHighlight;

	/// <summary>
	/// While true, StateChange ignores presses; it covers the multiplier animation in
	/// DisplayFreeGame.
	/// </summary>
	bool ScatterDisplaying;		// Animation 시

	[System.NonSerialized]
	public int betDiv = 10;

	/// <summary>
	/// Free game multipliers chosen by scatterBonusIndex; for example, index 3 multiplies every
	/// line and scatter value of that round by 5.
	/// </summary>
	int[] bonusScore = new int[] { 1, 2, 3, 5, 10 };

	float pressSpinTime;

	public UILabel testLll;

	GameObject _quitGame;			// QuitGame 불러와 저장, 있는지 없는지 판단용으로 사용		

	bool endScatter;		// scatter animation 완료 여부 확인용

	float dist;

	/// <summary>
	/// Pool of triples built by MakeArray, 300 at a time, each holding three distinct values from 0
	/// to 12; DeleteArray drops five after each evaluated round.
	/// </summary>
	[System.NonSerialized]
	public List<int[]> arrayList;

	int balloonScore;	// 풍선 모을 때 점수 합산

	// 조종 시 사용하는 변수
	int stateCount = 0;

	// 시작 문구(보류)
	public GameObject msg;

	// 조종 socket Send 시 사용
	byte[] disableSendData;

	/// <summary>
	/// Gates bet changes; DoRoll clears it, and the win and no-win paths set it again.
	/// </summary>
	bool isInput = true;
	/// <summary>
	/// Set by StateChange so that WinScoreAnimation jumps to the final value on its next frame.
	/// </summary>
	bool winaniSkip;
	/// <summary>
	/// Kept in a field so WinScoreAnimation can stop itself through it.
	/// </summary>
	IEnumerator coinIEnumrator;		// spin 시 코인 늘어가는 기능에 사용


	public GameObject _popupPayTable;


	/// <summary>
	/// Returns the per-line bet, not totalBet.
	/// </summary>
	public int GetTotalBetPerline()
	{
		return bet;
	}

	#region Awake, Start, OnDestroy, InitLabel...etc

	/// <summary>
	/// Awake runs before Start, so InitArena spaces the tiles with the cellSize set here.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
			_instance = this;
		
		cellSize = new Vector3(130, 130, 1);
		cellScale = new Vector3(1, 1, 1);
	}

	void OnDestroy()
	{
		_instance = null;
	}

	/// <summary>
	/// Order matters: payData must exist before the symbol indices are read and before InitArena
	/// draws random tile types, and InitLinkObject must fill bgWinBox and miniGamePanel before the
	/// lines below use them.
	/// </summary>
	void Start () {

		payData = new PayData(stageNo);

		FixInterface();

		Application.targetFrameRate = 60;
		
		// 테이블 크기 연관 변수 준비
		totalSymbols = payData.totalSymbols;
		scatterIndex = payData.scatterIndex;
		wildIndex = payData.wildIndex;

		totalFreeSpins = 0;
		// The coroutine runs to its only yield inside this call, so arrayList already holds 300
		// triples before any round is evaluated.
		StartCoroutine("MakeArray");
		InitLinkObject();           // 0. !v1.0. 기존 정보 Link
		InitLabels();
		ClearHighlight();
		ClearNormal();
		CloseGameble();
		bgWinBox.enabled = false;

		InitArena();                // 2-1. 화면 구성

		isInput = true;
        Screen.SetResolution(1920, 1200, true);
		for (int i = 0; i < btnSprtieName.Length; i++)
		{
			Sprite[] elements = Resources.LoadAll<Sprite>("btnSprite/" + btnSprtieName[i]);
			_btnSpriteGroup.Add(elements);
		}

		SetSoundImage();
	}

	/// <summary>
	/// Looks up scene objects by hierarchy path and overwrites the inspector references for the
	/// spin button, win box, mini game panel, wheel and gamble button; if a path is missing, the
	/// GetComponent call on the null result throws here.
	/// </summary>
	void InitLinkObject()
	{
		cam = Camera.main.transform;
		
		// button
		GameObject obj = GameObject.Find("Bottom/Spin");
		
		spinButton = obj.GetComponent<UIEventTrigger>();
		_btnSpin = obj.GetComponent<BoxCollider>();

		bgSpinSprite = obj.transform.FindChild("BgSpin").GetComponent<UISprite>();
		titleSpinSprite = obj.transform.FindChild("TitleSpin").GetComponent<UISprite>();
		
		// win box
		obj = GameObject.Find("Bottom/Win/BgWinBox");
		
		bgWinBox = obj.GetComponent<UISprite>();
		
		// mini game
		miniGamePanel = GameObject.Find("UI Root/Camera").transform.FindChild("MiniGamePanel");
		// The panel is parked 800 units up; Spin treats a panel at y 0 as an open gamble and will
		// not roll.
		miniGamePanel.localPosition = Vector3.up * 800f;
		miniGamePanel.gameObject.SetActive(true);

		gambleWheel = miniGamePanel.FindChild("Wheel").GetComponent<GambleWheel>();
		// Gives the wheel a back reference so it can call into this machine.
		gambleWheel.slotMachine = this;
		
		// button
		gambleButton = GameObject.Find("Bottom/Gamble");
	}

	void FixInterface()
	{
	}

	/// <summary>
	/// Copies the tile prefab's sprites and atlas into the pay table before drawing it.
	/// </summary>
	void InitPayTable()
	{
		Tile tile = cellItemPrefab.GetComponent<Tile>();
		payTable.sprites = tile.sprites;
		payTable.DrawPayTable(payItemPrefab, tile.atlas);
	}

	public void ReadyPayTable()
	{
	}

	/// <summary>
	/// Slides infoPanel from its current position to 800 units up over 0.8 seconds;
	/// ResetToBeginning restarts the tween from the new from value.
	/// </summary>
	public void ClosePayTable()
	{
		TweenPosition tween = infoPanel.gameObject.GetComponent<TweenPosition>();
		tween.enabled = true;

		tween.from = infoPanel.transform.localPosition;
		tween.to = Vector3.up * 800f;
		tween.duration = 0.8f;
		tween.ResetToBeginning();
	}

	/// <summary>
	/// Moves the current win into the gamble: auto play stops, the balance drops by totalScore
	/// times the bet over 3 seconds, the wheel receives that same amount as its stake, and the
	/// panel moves to y 0.
	/// </summary>
	public void ReadyGamble()
	{
		ClearChoice();
		ClearLine();
		
		isAuto = false;

		// 보석 미니게임 시 걸은 돈을 투자금으로 변환			
		SetMoney(money - totalScore * bet, false, 3.0f);
		gambleWheel.InitBet(totalScore * bet);

		miniGamePanel.localPosition = Vector3.zero;
	}

	public void CloseGameble()
	{
		miniGamePanel.localPosition = Vector3.up * 800f;
	}
	#endregion


	/// <summary>
	/// Resets the labels at scene start; the balance is read from GlobalVarManager, so SetMoney
	/// writes the same value back.
	/// </summary>
	void InitLabels()
	{
		SetFreeSpins(0);

		DisplayFreeSpins(false);

		DisplayFxTitle(false);
		DisplayFxLevelUp(false);

		SetBet();

		SetMoney(GlobalVarManager.instance.GetCoinValue(), false, 1);
		
		SetWin(0);

	}

	#region 버튼 기능들
	// 베팅 감소 버튼
	public void MinusBet()
	{
		// Ignored while a spin locks input or while a win waits to be collected (stateCount 2).
		if (!isInput || stateCount == 2)
			return;
		
		// The array length is added before the modulo so that index 0 wraps to the last step: with
		// 5 steps, (0 - 1 + 5) % 5 = 4.
		betIndex = (betIndex - 1 + payData.betting.Length) % payData.betting.Length;
		SetBet();
	}

	// 베팅 증가 버튼
	public void PlusBet()
	{
		if (!isInput || stateCount == 2)
			return;

		
		betIndex = (betIndex + 1) % payData.betting.Length;
		SetBet();
	}

	// 총 베팅쇼 변수 설정
	void SetBet()
	{
		totalBet = payData.betting[betIndex];
		
		// Per-line bet is totalBet over lanes, rounded up, with a floor of 1: totalBet 50 over 20
		// lines gives ceil(2.5) = 3, while totalBet 10 gives 10 / 20 = 0 in integer division, so
		// bet becomes 1.
		if (totalBet / lanes < 1)
			bet = 1;
		else
			bet = Mathf.CeilToInt(totalBet / (float)lanes);

		// Refreshes the pay table display for the new per-line bet.
		PayTableInfo._instance.PayTableInit(bet);

		betLabel.text = totalBet.ToString("#,##0");
	}
	#endregion

	#region Money, Bet, LevelUp 라벨 수정 메소드

	// 보유금 표시 라벨 설정
	public void SetMoney(int val, bool isFx, float second = 3)
	{
		GlobalVarManager.instance.SetCoinValue(val);
		// The new balance is stored first; tweenMoney starts at the old value, so the tween counts
		// from there while money already holds the target.
		tweenMoney = money;
		money = val;
		

		if (isFx)
			TweenMoney(money, EaseType.EaseOutQuad, second);
		else
			moneyLabel.text = val.ToString("#,##0");
	}

	// 보너스 레벨 설정( 숫자만큼 보너스 적용 )
	void SetLevel(int val)
	{
		// Experience needed for this level is floor(100000 * ln((val - 0.5) / 40 + 1)); for level
		// 1 that is ln(1.0125) ≈ 0.01242, which gives 1242.
		xpMax = Mathf.FloorToInt(100000 * Mathf.Log((val - 0.5f) / 40 + 1));
			
		level = val;
		
		levelUpLabel.text = val.ToString();
		levelLabel.text = val.ToString();
		
		GlobalVarManager.instance.SetLevelValue(val);
	}

	void TweenMoneyUpdate()
	{
		moneyLabel.text = tweenMoney.ToString("#,##0");
	}

	// 보유금 표시 라벨 설정: 애니메이션 지원
	void TweenMoney(int val, EaseType easeType, float second = 3f)
	{
		// HOTween drives the tweenMoney field by name, and TweenMoneyUpdate copies it to the label
		// on each step; unlike TweenResultMoney, this tween has no id and no completion callback.
		TweenParms parms = new TweenParms().Prop("tweenMoney", val).
											Ease(easeType).
											OnUpdate(TweenMoneyUpdate);
		HOTween.To(this, second, parms);
	}

	/// <summary>
	/// Completion handler of the result tween only: it plays the payout clip and stops the effect
	/// audio.
	/// </summary>
	void TweenMoneyComplete()
	{
		GameSoundManager._instance.MainAudioPlay(19, false);
		GameSoundManager._instance.EffectAudioStop();
	}

	// 3 리그 보상금 표시
	public void PlusMoney(int val)
	{
		SetMoney(money + val, true, 3f);
	}

	// 3 리그 보상금 표시
	public void PlusResultMoney(int val, float second)
	{
		// Pays out and zeroes the win label and the balloon total, which every caller pays with it.
		// The tween uses the "result" id and ends with the payout sound.
		SetResultMoney(money + val, true, second);
		balloonScore = 0;

		SetWin(0);
	}

	// 보유금 표시 라벨 설정
	public void SetResultMoney(int val, bool isFx, float second)
	{
		// Same bookkeeping as SetMoney, but the animated path uses TweenResultMoney, whose tween
		// carries an id and a completion sound.
		GlobalVarManager.instance.SetCoinValue(val);
		tweenMoney = money;
		money = val;

		if (isFx)
			TweenResultMoney(money, EaseType.EaseOutQuad, second);
		else
			moneyLabel.text = val.ToString("#,##0");
	}

	void TweenResultMoney(int val, EaseType easeType, float second)
	{
		TweenParms parms = new TweenParms().Prop("tweenMoney", val).
											Ease(easeType).
											OnUpdate(TweenMoneyUpdate).
											OnComplete(TweenMoneyComplete);
		// The id lets other code address this tween as "result" through HOTween.
		parms.Id("result");

		HOTween.To(this, second, parms);
	}

	/// <summary>
	/// Shows totalScore as is, without multiplying it by the line bet.
	/// </summary>
	void TweenWinMoneyUpdate()
	{
		winLabel.text = totalScore.ToString("#,##0");
	}

	// 당첨금 표시 라벨 설정
	void SetWin(int val)
	{
		winLabel.text = val.ToString("#,##0");
	}

	// 무료스핀 횟수 표시
	void SetFreeSpins(int val)
	{
		freeSpinsLabel.text = val.ToString();
	}

	// 무료스핀 글씨 표시 및 표시에 대한 에니메이션 등록
	void DisplayFreeSpins(bool isON)
	{
	}

	// FreeSPins 출력
	void DisplayFxTitle(bool isON)
	{
		if(isON)
			freeSpinsSound.Play();
	}

	// 레벨 업 애니메이션 출력
	void DisplayFxLevelUp(bool isON)
	{
		// Turning it on clears highlights and tile choices and plays the level-up sound; passing
		// false does nothing.
		if (isON)
		{
			ClearHighlight();

			levelUpSound.Play();
			
			ClearChoice();
		}
	}
	#endregion

	void InitArena()
	{
		// Builds each reel as a Base object holding a Line child with totalCell tiles. Reel i sits
		// at x = -287 + 141 i (-287, -146, -5, 136, 277), and every reel starts at y = -113 - 2 *
		// 130 = -373 with the Awake cell size.
		lineList = new Line[totalLine]; // 라인 

		for (int i = 0; i < totalLine; i++)
		{
			GameObject gobj = new GameObject();
			gobj.name = "Base" + (i + 1).ToString("000");
			gobj.transform.parent = this.transform;
		
			GameObject obj = new GameObject();
			obj.transform.parent = gobj.transform;
			gobj.transform.localScale = Vector3.one;

			Line line = obj.AddComponent<Line>();
			line.slotMachine = this;
			line.idx = i;
			
			line._audio = obj.AddComponent<AudioSource>();
			// Each reel owns an AudioSource loaded with GameSoundManager clip index 1.
			line._audio.clip = GameSoundManager._instance._audioClips[1];
			
			Transform tr = obj.transform;

			tr.parent = gobj.transform;
		
			tr.localPosition = new Vector3(-287 + 10*i + 131*i, -113 - (cellSize.y) * 2, 0);
			tr.localScale = Vector3.one;
			
			obj.name = "Line" + (i + 1).ToString("000");

			line.items = new Tile[totalCell];	// 밀림 애니메이션 할 타일 준비

			for (int j = 0; j < totalCell; j++)
			{
				GameObject tileObject = (GameObject)Instantiate(cellItemPrefab);
				tileObject.name = "Tile" + (i + 1).ToString("000") + "-" + (j + 1).ToString("000");
				Transform tileTransform = tileObject.transform;
				
				Tile tile = tileObject.GetComponent<Tile>();
				tile.height = cellSize.y;
				tile.slotMachine = this;
				// Starting symbols are random in 0 to totalSymbols - 1; the modulo leaves that
				// range unchanged.
				tile.SetTileType(Random.Range(0, totalSymbols) % totalSymbols, true);
				tile.lineScript = line;
				line.items[j] = tile;
				tile.idx = j;
				
				tileTransform.parent = tr;
				// Tile j sits j cell heights above the reel origin, so items[2] to items[4] are
				// the third to fifth tiles from the bottom.
				tileTransform.localPosition = Vector3.up * j * cellSize.y;
				tileTransform.localScale = Vector3.one;
				tileTransform.localRotation = Quaternion.identity;
			}
			line.idx = i;
			lineList[i] = line;
		}
		// Collected after every reel exists, so with the default counts it holds 5 x 7 = 35 tiles.
		items = GetComponentsInChildren<Tile>();

		// ClearChoice walks lineList, so it can only run after the loop has filled it.
		ClearChoice();

		for (int i = 0; i < totalLine; i++)
		{
			Line line = lineList[i];
			line.InitCell();
		}
	}

	/// <summary>
	/// Waits dTime seconds, then invokes the callback once; DoneRoll uses it to delay FindMatch.
	/// </summary>
	IEnumerator DelayAction(float dTime, System.Action callback)
	{
		yield return new WaitForSeconds(dTime);
		callback();
	}

	/// <summary>
	/// Calls callback1 while count is above 1 and callback3 when count reaches 1, waiting dTime
	/// between calls by restarting itself with count - 1; callback2 is never called. With count 3:
	/// callback1, wait, callback1, wait, then input unlocks and callback3 runs.
	/// </summary>
	IEnumerator RepeatAction(float dTime, int count, System.Action callback1, System.Action callback2, System.Action callback3, float ddTime = 0f)
	{
		yield return new WaitForSeconds(ddTime);

		// 승리 라인을 표시하는 중에 재생버튼으로 인해 화면이 초기화됬을 때 winLabel 당첨금이 전부 표시되는 버그 해소
		if (isHighlight == false)
			yield break;

		if (count > 1)
		{
			callback1();
		}
		else
		{
			isInput = true;
			callback3();
		}

		if (--count > 0)
		{
			yield return new WaitForSeconds(dTime);
			// The restart passes no ddTime, so only the first call waits ddTime.
			StartCoroutine(RepeatAction(dTime, count, callback1, callback2, callback3));
		}
	}

	// 테스트용
	public void TestSetMyItems(Line line)
	{
		// Test helper: overwrites rows 4 to 6 of the given reel with the column of this grid that
		// matches the reel index.
		int[,] test = 
		{ {10,10,10,10,10},
		  {10,10,10,10,10},
		  {10,10,10,10,10}
			};

		for(int i = 0; i < 3; i++)
		{
			lineList[line.idx].items[i + 4].SetTileType(test[i,line.idx], true);
		}
	}

	/// <summary>
	/// Handles one stopped reel: plays its stop sound and adds its visible scatters to
	/// totalScatter. Once reel index totalLine - 1 reports, it schedules FindMatch for the window
	/// at reel 0, row 2 after 0.2 seconds; evaluation is keyed to that reel reporting, not to a
	/// count of stopped reels.
	/// </summary>
	public void DoneRoll(Line line)
	{
		line.PlayStopSound();
		
		for (int i = 0; i < 3; i++)
		{
			Tile tile = lineList[line.idx].items[2 + i];	// 세로의 가운데에서만 scatter 찾음 
			int value = tile.GetTileType();
			
			if (value == scatterIndex)
			{
				totalScatter++;
				line.PlusFree();
			}
		}

		if (line.idx == totalLine - 1)
		{
			GameSoundManager._instance.MainAudioStop();
			// 5개 릴 모두 회전 완료
			StartCoroutine(DelayAction(0.2f, delegate {
				//아이템 탐색 시작
				FindMatch(0, 2);
			}));
		}
	}

	void ScatterBonusAnimaion()
	{
	}

	/// <summary>
	/// Resets the round's scatter count, draws the free game multiplier only while free games
	/// remain, and starts every reel with an argument that grows by 3 per reel (20, 23, 26, 29,
	/// 32).
	/// </summary>
	void DoRoll()
	{
		totalScatter = 0;

		scatterBonusIndex = 0;

		if (totalFreeSpins > 0)
		{
			// Random.Range with int bounds excludes the upper one, so this picks 0 to 4, one value
			// per bonusScore entry.
			scatterBonusIndex = Random.Range(0, 5); // 배수 0~4
		}

		for (int i = 0; i < totalLine; i++)
		{
			Line line = lineList[i];

			line.InitLine(20 + i * 3);
			line.RollCells(true);
		}
				
		isInput = false;
	}

#region 당첨 배수 찾기

	/// <summary>
	/// Scores the window made of reels baseX to baseX + 4 and rows baseY to baseY + 2: each payline
	/// first, then scatters. It then sets the button and stateCount, handles the start, retrigger
	/// and end of free games, sends the end event and trims the triple pool.
	/// </summary>
	void FindMatch(int baseX, int baseY)
	{
		// 모든 라인에 대해서 처리 (scatter 제외)
		
		bingoList = new List<int>();
		typeList = new List<int>();
		countList = new List<int>();
        wildList = new List<int>();

		int scatterCount = 0;

		bool isFullColumn = false;

		// The first pass counts scatters anywhere in the window, independent of paylines.
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				
				Tile value = lineList[baseX + j].items[baseY + i];
				int type = value.GetTileType();

				if (type == scatterIndex)
				{
					scatterCount++;
				}
			}
		}
		
		// For each payline, payData.line[line, j] gives the row offset on reel j.
		for (int line = 0; line < lanes; line++)
		{
			int count = 0;

			int wildCount = 0;

			// The line's symbol is the first non-wild symbol from the left, so wild, wild, A gives
			// A; if all five reels are wild, type becomes wildIndex below.
			int type = -1;
			bool isHead = false;
			bool isWildHead = false;
			for (int j = 0; j < 5; j++)
			{
				int y = payData.line[line, j];
				Tile value = lineList[baseX + j].items[baseY + y];
				int valueType = value.GetTileType();

				if (valueType != wildIndex)
				{
					type = valueType;
					break;
				}
				
				isHead = true;
			}

			// isHead can stay true with type still -1 only when every reel is wild.
			if (type < 0 && isHead)
			{
				type = wildIndex;
			}

			// Counts how many reels after the first continue the run; each must be the line's
			// symbol or a wild. Any scatter, or a line whose symbol is the scatter, stops the
			// count at once. Reel 0 needs no check, because it is either the symbol itself or a
			// wild in front of it. For A, W, A, B, A the count is 2, so three reels pay table[A,
			// 2].
			for (int j = 1; j < 5; j++)
			{
				int y = payData.line[line, j];
				Tile value = lineList[baseX + j].items[baseY + y];
				int valueType = value.GetTileType();
				if (valueType == scatterIndex || type != valueType && wildIndex != valueType || type == scatterIndex)
				{
					break;
				}

				count++;
			}
			
			Tile value2 = lineList[baseX].items[baseY + payData.line[line, 0]];
			int valueTypeHead = value2.GetTileType();

			// wildCount measures the run of wilds after a wild reel 0; it feeds wildList and,
			// through it, the long wild animation.
			if (valueTypeHead == wildIndex)
			{
				isWildHead = true;
			}

			if (isWildHead)
			{
				for (int j = 1; j < 5; j++)
				{
					int y = payData.line[line, j];
					Tile value = lineList[baseX + j].items[baseY + y];
					int valueType = value.GetTileType();
					if (valueType == wildIndex)
					{
						wildCount++;
					} 
					else 
						break;
				}
			}

			if (count > 0)
			{
				if (count == 4)
				{
					isFullColumn = true;
				}

				// The pay table is indexed by symbol and by the number of extra reels matched, so
				// count 1 to 4 means 2 to 5 reels, and countList stores that reel total. A zero
				// table entry leaves the line out of bingoList.
				int score = payData.table[type, count];

				if (score > 0)
				{
					// Example: a table value of 5 with multiplier index 2 adds 5 * 3 = 15; the
					// line bet is applied only at payout.
					totalScore += score * bonusScore[scatterBonusIndex];
					bingoList.Add(line);
					typeList.Add(type);
					countList.Add(count + 1);
				}
			}

			if (wildCount > 0)
			{
				wildList.Add(wildCount+1);
			} 
			else
			{
				wildList.Add(0);
			}
		}

		// Two or more scatters pay table[scatterIndex, scatterCount - 1], capped at column 4, so 3
		// scatters read column 2 and 6 or more read column 4. The 100 entry is appended even when
		// that value is 0.
		if (scatterCount > 1)
		{
			int count = scatterCount - 1;
			if (count > 4)
				count = 4;
			int score = payData.table[scatterIndex, count];

			Debug.Log("SCORE = " + score);
			
			bingoList.Add(100);
			totalScore += score * bonusScore[scatterBonusIndex];
					  

			Debug.Log("SCATTERBONUS = " + scatterBonusIndex + "SCORE = " + score * bonusScore[scatterBonusIndex]);
		}

		// Any win, scatter included, leaves stateCount at 2 so the next press collects; during
		// free games the button says skip, and this round's win times the bet goes straight into
		// bonusModeScore.
		if (bingoList.Count > 0)
		{
			if(!bonusMode)
				ButtonSpriteSet(0, 4, 1, "collect", 1, true, 1);
			else
				ButtonSpriteSet(0, 4, 1, "skip", 1, true, 1);

			BtnEnableChange(0, Color.white, true);
			winCount++;

			if (bonusMode)
				bonusModeScore = bonusModeScore + totalScore * bet;

			if (!bonusMode)
			{
				Debug.Log("DisplayNormal-------------------------------");
				StartCoroutine("DisplayNormal");
			}
			else if (bonusMode)
			{
				// Blocks StateChange until DisplayFreeGame finishes the multiplier animation; the
				// button stays grey and takes no clicks meanwhile.
				ScatterDisplaying = true;
				// 스캐터 보너스 동작중(퐁퐁병 움직이는동안)의 타임라인
				Debug.Log("DisplayFreeGame-------------------------------");
				StartCoroutine("DisplayFreeGame");

				BtnEnableChange(0, Color.gray, false);
			}

			// state상태 놓고 다음 state는 sprite 바꾸기
			stateCount = 2;

		}
		else
		{
			// No win: with no balloon score the machine returns to the spin state; with a balloon
			// score it waits for collect, as it does after a win.
			loseCount++;

			// button change to collect
			if (balloonScore == 0)
			{
				// button change to spin
				ButtonSpriteSet(0, 4, 1, "spin", 1, true, 1);
				stateCount = 0;
				isInput = true;
			}
			else
			{
				if (!bonusMode)
					ButtonSpriteSet(0, 4, 1, "collect", 1, true, 1);
				else
					ButtonSpriteSet(0, 4, 1, "skip", 1, true, 1);

				stateCount = 2;
			}
			BtnEnableChange(0, Color.white, true);

			if (isAuto)
			{
				autoWaiting = true;
			}
		}
		
		// scatter 3개 이상 나왔어요오
			if (scatterCount > 2)
		{
			// Three or more scatters start twelve free games outside free play, or add twelve more
			// during them. Either way stateCount is forced back to 0, so the next press spins the
			// first free game instead of collecting.
			if (!bonusMode)
			{
				// A new session restarts the played and granted counters.
				scatterPlayMaxCount = 0;
				// The triggering win is paid with the free round that the next press starts.
				bonusModeScore = bonusModeScore + totalScore * bet;
				//플레이 화면을 바꾸는 작업 진행
				scatterPlayCount = 0;
				totalFreeSpins += ScatterFreeSpinCount; // scatter 기본 지급 스핀
				scatterPlayMaxCount += ScatterFreeSpinCount;
				bonusMode = true;

				// Auto play stops at the trigger so the player starts the free games; a retrigger
				// turns auto play on instead.
				isAuto = false;
				msg.SetActive(true);

				// stageCount c# 상 visual로 표현됨 0 = spin button
				stateCount = 0;

				Debug.Log("BonusMode = true");

				betGroup.SetActive(false);
				freeMsgGroup.SetActive(true);

				ButtonSpriteSet(3, 0, 1, "auto", 1, true, 1);
				_freeMsg.text = scatterPlayCount + " / " +scatterPlayMaxCount+ " Free Games";
			}
			else
			{
				Debug.Log("BonusMode = true + Bonus");

				totalFreeSpins += ScatterFreeSpinCount;
				scatterPlayMaxCount += ScatterFreeSpinCount;
				
				isAuto = true;
				
				_freeMsg.text = scatterPlayCount + " / "+scatterPlayMaxCount+" Free Games";

				ButtonSpriteSet(3, 0, 1, "stop1", 1, true, 1);
				msg.SetActive(true);

				//스캐터가 한번 더 발동될 경우. text
				stateCount = 0;
			}
		}

		// free game이 끝났을 때 
		if (bonusMode && totalFreeSpins < 1 && bingoList.Count < 1)
		{
			// The free games ran out on a round with no win, so the session ends here; a last
			// round with a win ends in DisplayFreeGame instead. The whole session total plus any
			// balloon score is paid in one call.
			isAuto = false;
			bonusMode = false;

			betGroup.SetActive(true);
			freeMsgGroup.SetActive(false);

			_resultMsg.text = bonusModeScore.ToString("#,##0");
			_scatterResult.SetActive(true);

			ButtonSpriteSet(3, 0, 1, "auto", 1, true, 1);

			PlusResultMoney(bonusModeScore + balloonScore, 3.0f);	// FreeGame 수익금 적용
			bonusModeScore = 0;
		}
		
		if (bingoList.Count > 0)
		{
			Debug.Log("-------------------");
		}
		

		// Debug trace of each winning line as (reel, row offset) pairs; scatter entries are
		// skipped because they have no typeList or countList slot.
		for (int i = 0; i < bingoList.Count; i++)
		{
			int payline = bingoList[i];

			if (payline == 100)  // Scatter 일 경우
			{
				Debug.Log("SCATTER");
				continue;
			}

			int type = typeList[i];
			int count = countList[i];

			string msg = type + " : " + count + " = ";
			for (int j = 0; j < count; j++)
			{
				int row = payData.line[payline, j];

				msg += "(" + j + "," + row + "), ";
			}

			Debug.Log(msg);
		}

		// Sends the end meters before the player collects, then drops five triples from the pool.
		Send_GameEndEvent();

		DeleteArray();
	}
#endregion

	/// <summary>
	/// Only stops auto play after the current round; nothing else is reset.
	/// </summary>
	public void GameStop()
	{
		isAuto = false;
	}
#region DisplayNormal, DisplayFreeGame

	/// <summary>
	/// Shows a normal-round win: counts the win label up to totalScore * bet and starts every
	/// winning tile's animation. It then cycles through the wins one at a time, holding each for
	/// its clip length. Without auto play it keeps cycling silently until ClearNormal stops it;
	/// with auto play it stops after one pass and raises autoWaiting.
	/// </summary>
	IEnumerator DisplayNormal() 
	{
		Debug.Log("DisplayNormal");

        bool soundplay = false;

        List<Tile> selectTile = new List<Tile>();

		// Must be set before ShowAnimation, which returns at once while it is false.
		isHighlight = true;

		if (GameSoundManager._instance != null)
		{
			GameSoundManager._instance.MainAudioPlay(20, true);
		}	

		winaniSkip = false;

		coinIEnumrator = WinScoreAnimation(0, totalScore * bet);
		StartCoroutine(coinIEnumrator);

		ShowAnimation(0, 2);	// 지속적인 애니메이션이 재생되는 기능

		

		isInput = true;
		// Input and the collect state are ready while the cycle runs, so a press can collect at
		// any time.
		stateCount = 2;

		while (true)
		{
            // After the first pass soundplay stays true: later passes repeat the highlights
            // without sound, and each one still waits for the length of clip 3, the default
            // soundIndex.
            if (highlightCounter >= bingoList.Count)
            {
                soundplay = true;
                if (isAuto)
                {
                    Debug.Log("DisPlayNormal, IsAuto");
                    yield return new WaitForSeconds(0.5f);
                    autoWaiting = true;
                    
                    break;
                }
            }
			
			foreach (Tile _tile in selectTile)
			{
				_tile.UnSetChoice();
				_tile.HideScore();
			}
			selectTile.Clear();

            ClearLine();

			// The modulo keeps the index in range once the counter passes the list length on later
			// passes.
			int idx = highlightCounter % bingoList.Count;

			int soundIndex = 3;

			int payline = bingoList[idx];

            

			if (payline != 100)    // 일반 배수 클 경우 
			{
				int type = typeList[idx];
				int count = countList[idx];

				for (int reel = 0; reel < count; reel++)
				{
					int pos = payData.line[payline, reel];

					// pos is the payline's row offset on this reel; adding 2 maps it into the
					// visible rows items[2] to items[4].
					Tile choiceTile = lineList[reel].items[pos + 2];
					if (reel == 0)
					{						
						// Only the tile on reel 0 shows the score, with count - 1 as the table
						// column.
						choiceTile.ShowScore(payline, count - 1, type);
					}
					choiceTile.ShowChoice(payline);
                    LinePathGroup._instance.ShowLinePath(payline, true);
					
					selectTile.Add(choiceTile);

                    
				}
                if (!soundplay)
                {
                    // Clip choice: symbol types below 6 use clip 2 for a single win and clip 3
                    // when several wins are listed; higher types use type + 6 when four or more
                    // reels matched, and type - 2 otherwise.
                    if (type < 6)
                    {
                        if (bingoList.Count < 2)
                        {//single
                            GameSoundManager._instance.EffectAudioPlay(2);
                            soundIndex = 2;
                        }
                        else if (bingoList.Count > 1)
                        {//multi
                            GameSoundManager._instance.EffectAudioPlay(3);
                            soundIndex = 3;
                        }
                    }
                    else
                    {
                        if (count > 3)
                        {
                            GameSoundManager._instance.EffectAudioPlay(type + 6);
                            soundIndex = type + 6;
                        }
                        else
                        {
                            GameSoundManager._instance.EffectAudioPlay(type - 2);
                            soundIndex = type - 2;
                        }
                    }
                }
            }
            else 
            {
                // BINGOLIST = SCATTER//CHOICE ON 
                ClearLine();
                // 스캐터의 좌표 대로, 3줄 5 칸 
                Debug.Log("BINGOLIST = SCATTER//CHOICE ON");
                // Scatter entry: marks every visible scatter, and only the first one found shows
                // the score, using totalScatter - 1 as its column.
                bool first = false;
                for (int x = 0; x < 5; x++)
                {
                    for (int y = 0; y < 3; y++)
                    {
                        Tile choiceTile = lineList[0 + x].items[2 + y];
                        int type = choiceTile.GetTileType();
                        if (type == scatterIndex)
                        {
                            if (!first)
                            {
                                choiceTile.ShowScore(payline, totalScatter-1, type);
                                first = true;
                            }
                            LinePathGroup._instance.ShowLinePath(payline, false);
                            choiceTile.ShowChoice(payline);
                            selectTile.Add(choiceTile);
                        }
                    }
                }
                if (!soundplay)
                {
                    // The clip index is offset from scatterIndex: one below for three or more
                    // scatters, two below otherwise.
                    if (totalScatter > 2)
                    {
                        GameSoundManager._instance.EffectAudioPlay(scatterIndex - 1);
                        soundIndex = scatterIndex - 1;
                    }
                    else
                    {
                        GameSoundManager._instance.EffectAudioPlay(scatterIndex - 2);
                        soundIndex = scatterIndex - 2;
                    }
                }
            }

            // 소리 종류에 따른 플레이 타임 측정 
            float _timer = 0f;
            // A frame-by-frame wait equal to the clip length, so each win stays on screen about as
            // long as its sound.
            while (true)
            {
                _timer = _timer + Time.deltaTime;
                if (GameSoundManager._instance.GetClipPlayLength(soundIndex) < _timer)
                {
                    break;
                }
                yield return null;
            }

            highlightCounter++;
            yield return null;
		}
		

		yield return null;
	}

    /// <summary>
    /// Auto play driver: polls every frame while isAuto holds. When a round raises autoWaiting, it
    /// clears the flag, waits 0.5 seconds and presses through StateChange; it ends itself as soon
    /// as auto play is switched off.
    /// </summary>
    IEnumerator _autoWaiting()
    {
        while (true)
        {
            if (!isAuto)
            {
                break;
            }
            if(autoWaiting)
            {
                autoWaiting = false;
                yield return new WaitForSeconds(0.5f);
                StateChange();
            }
            yield return null;
        }
        StopCoroutine("_autoWaiting");

        yield return null;
    }

	/// <summary>
	/// Free game win display: spawns the ScatterBonus object for the drawn multiplier, waits for it
	/// to start, tags the winning tiles and pauses. It then counts the label from the previous
	/// session total to the new one and shows each win once; if this was the last free game, it
	/// also closes the session and pays it.
	/// </summary>
	IEnumerator DisplayFreeGame() 
	{
		// A visible start message stays for one more second before the bonus animation begins.
		if (msg.active)
		{
			yield return new WaitForSeconds(1);
			msg.SetActive(false);
		}
        bool soundplay = false;
        int soundIndex=-1;

		GameObject obj = NGUITools.AddChild(gameObject, _scatterBonusPrefab);
		obj.transform.localPosition = new Vector3(0, 220, 0);
		ScatterBonus sb = obj.GetComponent<ScatterBonus>();
		scObj = sb;
		sb.BottleAniamtion(scatterBonusIndex);

		List<Tile> selectTile = new List<Tile>();

		while (true)
		{
			// Waits frame by frame until the ScatterBonus object reports IsPlay.
			if (sb.IsPlay)
			{
				break;
			}
			

			yield return null;
		}

		int waitCount = 0;
		ShowScatterBonus(0,2);

		// With a multiplier of 1 (index 0) there is no pause; otherwise it waits 10 steps of 0.2
		// seconds, about 2 seconds, before presses are taken again.
		while (true)
		{
			
			if (waitCount > 9)
				break;

			if (scatterBonusIndex == 0)
				break;

			waitCount++;
			
			yield return new WaitForSeconds(0.2f);
		}

		ScatterDisplaying = false;

		isHighlight = true;
		
		ShowAnimation(0, 2);

		BtnEnableChange(0, Color.white, true);

        if (GameSoundManager._instance != null)
        {
            GameSoundManager._instance.MainAudioPlay(20, true);
        }	

		winaniSkip = false;

		// FindMatch has already added the round's win (with its multiplier) times the per-line bet
		// to the free-round total, and the label counts from the old total to the new one.
		int prevScore = bonusModeScore - totalScore * bet;

		// Example: a bonusModeScore of 40 after a round with totalScore 5 and bet 2 counts the
		// label from 30 to 40.
		coinIEnumrator = WinScoreAnimation(prevScore, bonusModeScore);
		StartCoroutine(coinIEnumrator);

		Debug.Log(totalFreeSpins);

		// Last free game with a win: the session closes here. The count-up started above already
		// holds its values, so zeroing the totals does not change it.
		if (bonusMode && totalFreeSpins < 1)
		{
			isAuto = false;
			bonusMode = false;

			betGroup.SetActive(true);
			freeMsgGroup.SetActive(false);

			_resultMsg.text = bonusModeScore.ToString("#,##0");
			_scatterResult.SetActive(true);

			ButtonSpriteSet(3, 0, 1, "auto", 1, true, 1);

			PlusResultMoney(bonusModeScore + balloonScore, 3.0f);	// FreeGame 수익금 적용
			bonusModeScore = 0;
			// The round holds this win, so the collect press that follows pays nothing again.
			totalScore = 0;
		}

		 

		while (true)
		{			
			// Each win is shown once; after that, auto play gets its next press, and otherwise the
			// machine waits in the collect state.
			if (highlightCounter >= bingoList.Count)
			{
                if (isAuto)
                {
                    soundplay = true;
                    Debug.Log("DisPlayFreeGame, IsAuto");
                    yield return new WaitForSeconds(0.5f);
                    autoWaiting = true;

                    break;
                }
                soundplay = true;
                stateCount = 2;
                isInput = true;

			    break;
			}

			foreach (Tile _tile in selectTile)
			{
				_tile.UnSetChoice();
				_tile.HideScore();
			}
			selectTile.Clear();
			ClearLine();

			int idx = highlightCounter % bingoList.Count;

			int payline = bingoList[idx];
			
			if (payline != 100)    // 일반 배수 클 경우 
			{
				int type = typeList[idx];
				int count = countList[idx];

				for (int reel = 0; reel < count; reel++)
				{
					int pos = payData.line[payline, reel];

					Tile choiceTile = lineList[reel].items[pos + 2];
					if (reel == 0)
					{
						
						choiceTile.ShowScore(payline, count-1, type);
					}
					choiceTile.ShowChoice(payline);
                    LinePathGroup._instance.ShowLinePath(payline,true);
					selectTile.Add(choiceTile);
				}
                if (!soundplay)
                {
                    if (type < 6)
                    {
                        if (bingoList.Count < 2)
                        {//single
                            GameSoundManager._instance.EffectAudioPlay(2);
                            soundIndex = 2;
                        }
                        else if (bingoList.Count > 1)
                        {//multi
                            GameSoundManager._instance.EffectAudioPlay(3);
                            soundIndex = 3;
                        }
                    }
                    else
                    {
                        // Above type 5, four or more reels take clip type + 6; unlike in
                        // DisplayNormal, a wild line of three or more reels takes it too.
                        if (count > 3)
                        {
                            GameSoundManager._instance.EffectAudioPlay(type + 6);
                            soundIndex = type + 6;
                        }
                        else if (count > 2 && type == wildIndex)
                        {
                            GameSoundManager._instance.EffectAudioPlay(type + 6);
                            soundIndex = type + 6;
                        }
                        else
                        {
                            GameSoundManager._instance.EffectAudioPlay(type - 2);
                            soundIndex = type - 2;
                        }
                    }
                }
			}
			else 
			{
				// BINGOLIST = SCATTER//CHOICE ON 
                Debug.Log("FREEBINGOLIST = SCATTER//CHOICE ON");
                ClearLine();
				// 스캐터의 좌표 대로, 3줄 5 칸 
				for (int y = 0; y < 3; y++)
				{
					for (int x = 0; x < 5; x++)
					{
						Tile choiceTile = lineList[0 + x].items[2 + y];
						int type = choiceTile.GetTileType();
						if (type == scatterIndex)
						{
							choiceTile.ShowChoice(20);
							selectTile.Add(choiceTile);
						}
					}
				}

                if (!soundplay)
                {
                    if (totalScatter > 2)
                    {
                        GameSoundManager._instance.EffectAudioPlay(scatterIndex - 1);
                        soundIndex = scatterIndex - 1;
                    }
                    else
                    {
                        GameSoundManager._instance.EffectAudioPlay(scatterIndex - 2);
                        soundIndex = scatterIndex - 2;
                    }
                }
			}

            float _timer = 0f;
            while (true)
            {
                _timer = _timer + Time.deltaTime;
                if (GameSoundManager._instance.GetClipPlayLength(soundIndex) < _timer)
                {
                    break;
                }
                
                yield return null;
            }
			 

            highlightCounter++;
            Debug.Log("FREE소리의 길이만큼 기다려");

            yield return null;
		}

		yield return null;
	}
#endregion 
          

	// 당첨 라인 클리어
	void ClearLine()
	{
		// Hides the path of every listed win, with the scatter entry hiding path 0; returns at
		// once before the first evaluation, while bingoList is still null.
		if (bingoList == null)
		{
			return;
		}
		
		for (int hc = 0; hc < bingoList.Count; hc++)
		{
			if (bingoList[hc] != 100)
			{
                LinePathGroup._instance.ShowLinePath(bingoList[hc], false);
			}
			else
			{
                LinePathGroup._instance.ShowLinePath(0, false);
			}
		}
	}
	
	// 라인을 가시화 상태를 끔
	// 라인 위치만 변경중이었던 light 이펙트 중지
	void ClearHighlight()
	{
		// Resets the highlight cycle and hides the drawn line; because isHighlight becomes false,
		// a pending RepeatAction call exits after its delay.
		StopCoroutine("RepeatAction");
		isHighlight = false;
		highlightCounter = 0;

		highlightLine.SetVisible(false);
	}

    void ClearNormal()
    {
        // FindMatch starts both of these by name, so stopping them by name ends them; the
        // highlight state is then reset as in ClearHighlight.
        StopCoroutine("DisplayNormal");
        StopCoroutine("DisplayFreeGame");

        isHighlight = false;
        highlightCounter = 0;
    }
	
	/// <summary>
	/// Hides the line and restarts RepeatAction with bingoList.Count + 1 steps: DisplayHighlight
	/// runs once per win at 0.5 second intervals, then this method runs again, so the cycle
	/// repeats. With two wins: highlight, 0.5 s, highlight, 0.5 s, restart.
	/// </summary>
	void VisibleFalseHighlight()
	{
		StopCoroutine("RepeatAction");

		highlightLine.SetVisible(false);

		StartCoroutine(RepeatAction(0.5f, bingoList.Count + 1,
			delegate {
				DisplayHighlight(0, 2);
			}, delegate {
			}, delegate {
				VisibleFalseHighlight();
			}));
	}

	/// <summary>
	/// Tags the tiles of the current win with the free game multiplier, then draws its line;
	/// DisplayHighlight advances the counter.
	/// </summary>
	void ScatterModeDisplayHighlight(int baseX, int baseY)
	{
		if (!isHighlight)
			return;

		if (bingoList.Count < 1)
			return;
		
		int hc = highlightCounter % bingoList.Count;

		int idx = bingoList[hc];

		if (idx != 100)    // 일반 배수 클 경우 
		{
			int count = countList[hc];

			for (int reel = 0; reel < count; reel++)
			{
				int pos = payData.line[idx, reel];
				Tile choiceTile = lineList[reel + baseX].items[pos + baseY];
				Debug.Log(scatterBonusIndex);

				choiceTile.ShowScatterBonus(true, bonusScore[scatterBonusIndex]);

			}
		}
		else 
		{
			// BINGOLIST = SCATTER//CHOICE ON 
			Tile tile;
			for (int y = 0; y < 3; y++)
			{
				for (int x = 0; x < 5; x++)
				{
					tile = lineList[0 + x].items[2 + y];
					int type = tile.GetTileType();
					if (type == scatterIndex)
					{
						Debug.Log(scatterBonusIndex);
						tile.ShowScatterBonus(true, bonusScore[scatterBonusIndex]);
					}
				}
			}

		}
		
		DisplayHighlight(baseX, baseY);
	}

	/// <summary>
	/// Tags every tile of every win with the multiplier value bonusScore[scatterBonusIndex], for
	/// example 10 for index 4; a scatter entry tags every visible scatter.
	/// </summary>
	void ShowScatterBonus(int baseX, int baseY)
	{
		for (int hc = 0; hc < bingoList.Count; hc++)
		{
			int idx = bingoList[hc];

			if (idx != 100)    // 일반 배수 클 경우 
			{
				int count = countList[hc];

				for (int reel = 0; reel < count; reel++)
				{
					int pos = payData.line[idx, reel];
					Tile choiceTile = lineList[reel + baseX].items[pos + baseY];

					choiceTile.ShowScatterBonus(true, bonusScore[scatterBonusIndex]);

				}
			}
			else 
			{
				// BINGOLIST = SCATTER//CHOICE ON 
				Tile tile;
				for (int y = 0; y < 3; y++)
				{
					for (int x = 0; x < 5; x++)
					{
						tile = lineList[baseX + x].items[baseY + y];
						int type = tile.GetTileType();
						if (type == scatterIndex)
						{
							Debug.Log(scatterBonusIndex);
							tile.ShowScatterBonus(true, bonusScore[scatterBonusIndex]);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the win animation on each tile of each win. Wins over three reels use the long form,
	/// and a wild tile uses the long form only when its payline's wild run covers three or more
	/// reels. A tile that is already playing switches to the long form when a later long win
	/// includes it, so a tile shared by several lines ends up with the stronger animation.
	/// </summary>
	void ShowAnimation(int baseX, int baseY)
	{
		if (!isHighlight)
			return;

		if (bingoList.Count < 1)
			return;

		for (int hc = 0; hc < bingoList.Count; hc++)
		{
			int idx = bingoList[hc];


			if (idx != 100)    // 일반 배수 클 경우 
			{

				int type = typeList[hc];
				int count = countList[hc];

				bool isL = false;

				if (count > 3)
				{
					isL = true;
				}

				for (int reel = 0; reel < count; reel++)
				{
					int pos = payData.line[idx, reel];



					Tile tile = lineList[reel + baseX].items[pos + baseY];

					if (!tile.GetPlay())
					{
						if (tile.GetTileType() != wildIndex)
						{
							tile.DisplayAnimation(isL);
						}
						else
						{
							// wildList is indexed by payline number, which is what idx holds here.
							if(wildList[idx] > 2)
								tile.DisplayAnimation(true);
							else
								tile.DisplayAnimation(false);
						}
					}
					else if (isL == true)
					{
						if (tile.GetLong() == false)
						{
							if (tile.GetTileType() != wildIndex)
							{
								tile.DisplayAnimation(isL);
							}
							else
							{
								if(wildList[idx] > 2)
									tile.DisplayAnimation(true);
								else
									tile.DisplayAnimation(false);
							}
						}
					}
				}
			}
			else 
			{
				// BINGOLIST = SCATTER//CHOICE ON 


				bool isL = false;

				// Scatter animations use the long form once three or more scatters have landed.
				if (totalScatter > 2)
				{
					isL = true;

				}

				for (int y = 0; y < 3; y++)
				{
					for (int x = 0; x < 5; x++)
					{

						Tile tile = lineList[baseX + x].items[baseY + y];
						int type = tile.GetTileType();
						if (type == scatterIndex && !tile.GetPlay())
						{
							tile.DisplayAnimation(isL);
						}
						
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws the current win's line through the tiles of all five reels (tile position plus reel
	/// position), not just the matched count, with one extra point a cell width before the first
	/// tile and one after the last, 7 points in all. A scatter entry draws nothing. Advances the
	/// counter on each call.
	/// </summary>
	void DisplayHighlight(int baseX, int baseY)
	{
		if (!isHighlight)
			return;

		if (bingoList.Count < 1)
			return;
					
		int hc = highlightCounter % bingoList.Count;

		int idx = bingoList[hc];

		if (idx != 100)    // 일반 배수 클 경우 
		{

			int count = countList[hc];

			List<Vector3> posList = new List<Vector3>();

			for (int reel = 0; reel < 5; reel++)
			{
				int pos = payData.line[idx, reel];
				Tile choiceTile = lineList[reel + baseX].items[pos + baseY];
				Transform tr = choiceTile.transform;

				Vector3 basePos = tr.localPosition + tr.parent.localPosition;
				if (reel == 0)
				{
					posList.Add(basePos + Vector3.left * cellSize.x);
				}
				posList.Add(basePos);
			}

			posList.Add(posList[posList.Count - 1] + Vector3.right * cellSize.x);
			highlightLine.path = posList.ToArray();
			highlightLine.DrawLines();
		}
		else
		{
			// BINGOLIST = SCATTER//CHOICE ON 
			int count = 0;
			for (int y = 0; y < 3; y++)
			{
				for (int x = 0; x < 5; x++)
				{
					Tile tile = lineList[baseX + x].items[baseY + y];
					int type = tile.GetTileType();
					if (type == scatterIndex)
					{
						count++;
					}
				}
			}
		}

		highlightCounter++;
	}

	// 타일들에게 비 활성화 명령
	void ClearChoice()
	{
		// Stops highlighting first, then clears the choice marks and scores on every tile.
		ClearHighlight();

		foreach (Line line in lineList)
		{
			foreach (Tile tile in line.items)
			{
				tile.UnSetChoice();
				tile.HideScore();
			}
		}
	}
	
	/// <summary>
	/// Random.Range(0, 20) returns 0 to 19, so the sprite is released on about one call in 20.
	/// </summary>
	void ShowActor()
	{
		if (Random.Range(0, 20) != 0) {
			return;
		}
		
		moveSprite.isStop = false;
	}
	
	void TweenSpinLight()
	{
		// Resets the light to x -160, then slides it to 160 over 0.4 seconds.
		spinLightTransform.localPosition = new Vector3(-160, 0, 0);
		
		TweenParms parms = new TweenParms().Prop("localPosition", new Vector3(160, 0, 0)).Ease(EaseType.Linear);
		HOTween.To(spinLightTransform, 0.4f, parms);
	}
	

	/// <summary>
	/// Starts a paid or free round. totalScore is cleared before the two checks, so it is 0 even
	/// when the spin is refused because the gamble panel is at y 0 or money is below totalBet.
	/// </summary>
	void Spin()
	{
		totalScore = 0;
		
		if (miniGamePanel.localPosition.y == 0) return;
		if (money < totalBet) return;
		
		if (ScatterBonus._instance != null)
		{
			ScatterBonus._instance.DestroyObject();
		}


		ClearNormal();
		ClearChoice();
		ClearLine();
		ClearHighlight();
		_scatterResult.SetActive(false);
		msg.SetActive(false);
		
		foreach (Line line in lineList)
			foreach (Tile tile in line.items)
				tile.ClearAniamtion();
		
		// A free game spends one free spin and counts as played, and no bet is charged; with 12
		// granted, the first spin shows 1 / 12.
		if (bonusMode && totalFreeSpins >= 0)
		{
				totalFreeSpins--;
				scatterPlayCount++;
		}
		
		if (bonusMode)
		{
			_freeMsg.text = scatterPlayCount + " / " + scatterPlayMaxCount + " Free Games";
		}
		else
		{
			SetMoney(money - totalBet, true, 1.0f);
			
			// totalPlaybet is a running total used by the start meter event.
			totalPlaybet = totalPlaybet + totalBet;
		}
		
		DoRoll();
		Send_GameStartEvent();
		
		GameSoundManager._instance.EffectAudioStop();
		
		GameSoundManager._instance.MainAudioPlay(0, false);
	}

	/// <summary>
	/// Rolls without charging the bet or sending the start event, and releases balloons when
	/// balloonOn is 1; the round's win and balloon total start from zero.
	/// </summary>
	public void PlaySpin()
	{
		balloonScore = 0;
		totalScore = 0;

		if (balloonOn == 1)
		{
            StartCoroutine("MakeBalloon");
		}
			
		DoRoll();

		GameSoundManager._instance.EffectAudioStop();

		GameSoundManager._instance.MainAudioPlay(0, false);	
	}

	/// <summary>
	/// Picks the title and background sprites for the spin button: auto gets the blue background,
	/// otherwise yellow.
	/// </summary>
	void DrawSpinButton(bool isAutoSpin)
	{
		string strTitle = "spin";
		string strSpinBgColor = "btn_yellow";

		if (isAutoSpin)
		{
			strTitle = "auto";
			strSpinBgColor = "btn_blue";
		}

		titleSpinSprite.spriteName = strTitle;
		bgSpinSprite.spriteName = strSpinBgColor;
	}

	/// <summary>
	/// After a one-second hold, switches auto play on, starts its driver and spins directly,
	/// without going through StateChange.
	/// </summary>
	IEnumerator DelayAutoSpin()
	{
		yield return new WaitForSeconds(1.0f);
		ButtonSpriteSet(3, 0, 1, "stop1", 1, true, 1);
		isAuto = true;
		StartCoroutine("_autoWaiting");
		Spin();
	}

/// <summary>
/// Records the press time and restarts the one-second auto hold; because it stops the coroutine by
/// name before starting it, repeated presses restart the wait instead of stacking.
/// </summary>
public void PressSpin()
{
    pressSpinTime = Time.time;

    if (!isAuto)
    {
        StopCoroutine("DelayAutoSpin");
        StartCoroutine("DelayAutoSpin");
    }
}

    public void DoSpin()
    {
        Debug.Log("Dospin, StateChange:" + stateCount);
        StateChange();
    }

	void DoStop()
	{
        StopSpin();
	}
	
	/// <summary>
	/// Stops every reel on its current symbols; each reel gets a small argument, 2 to 6, in place
	/// of the roll's 20 to 32.
	/// </summary>
	void StopSpin()
	{
		// 멈출 때 현재 배치되어있던 항목 변경 없이 그대로 셋팅함.
		for (int i = 0; i < totalLine; i++)
		{
			Line line = lineList[i];

			line.InitLine(i + 2);
			line.SetTile();
		}
	}
	
	/// <summary>
	/// Flips auto play without touching the button sprite or autoWaiting; the driver starts only
	/// when auto play turns on.
	/// </summary>
	public void ToggleAuto()
	{
        Debug.Log("Toggle");

        
		isAuto = !isAuto;

        if (isAuto)
        {
            StartCoroutine("_autoWaiting");
        }
	}

    public void CloseLevelUp()
    {
        DisplayFxLevelUp(false);
    }

    public void GoMenu()
    {
        Application.LoadLevel("Menu");
    }

	/// <summary>
	/// Refused when the balance cannot cover a bet. The sprite is set before the flip: turning on
	/// shows stop1 and turning off shows auto. Turning on also raises autoWaiting, so the driver
	/// presses 0.5 seconds later.
	/// </summary>
	public void Auto()
	{
		if (money < totalBet) return;

        Debug.Log("AUTO=" + isAuto.ToString() + "//isInput=" + isInput.ToString());
	

		if (isAuto)
		{
			ButtonSpriteSet(3, 0, 1, "auto", 1, true, 1);
		}
		else 
		{
			ButtonSpriteSet(3, 0, 1, "stop1", 1, true, 1);
		}

		isAuto = !isAuto;
        
		if (isAuto)
		{
            autoWaiting = true;
            StartCoroutine("_autoWaiting");
		}
        else
        {
            autoWaiting = false;
        }
	}

    /// <summary>
    /// Creates the quit prompt from Resources once; while _quitGame exists, further calls do
    /// nothing.
    /// </summary>
    public void QuitGame(int state = 0, System.Action callback = null)
    {
        if (_quitGame == null)
        {
            GameObject _quit = Resources.Load("Prefab/QuitGame") as GameObject;

            _quitGame = NGUITools.AddChild(gameObject, _quit);

            _quitGame.GetComponent<QuitGame>().callBack = callback;

            _quitGame.GetComponent<QuitGame>().init(state);
        }
    }
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			QuitGame();
		}
	}

    // Action_Related Function

	public void ScatterAnimation()
	{
		endScatter = true;
	}

#region "조종용 함수들"

	/// <summary>
	/// Single press handler for the main button and auto play. State 0 checks the balance and
	/// isGamePlaying, then spins and moves to state 1; state 1 stops the reels and greys the button
	/// until FindMatch enables it again; state 2 ends the win count-up and collects. In free games
	/// state 2 pays nothing, since the win is already in bonusModeScore.
	/// </summary>
	private void StateChange()
	{
        if (ScatterDisplaying)
        {
            return;
        }

        if (stateCount == 0)
        {
			if (money < totalBet)
			{
				return;
			}
                
            if (isGamePlaying)
            {
                return;
            }

			// 투자금을 다 사용했을 때, 승점 0으로 변경
			if(!bonusMode)
				SetWin(0);

			ButtonSpriteSet(0, 4, 1, "stop", 1, true, 1);
            stateCount = 1;
            Spin();
        }
        else if (stateCount == 1)
        {
            DoStop();
			BtnEnableChange(0, Color.gray, false);
        }
        else if (stateCount == 2)
        {
			float sTime = 0.1f;

			BtnEnableChange(0, Color.white, true);

			winaniSkip = true;	// winLabel 표시 애니메이션 즉각 종료하는 기능 활성화
			isInput = true;

			if (isAuto)
			{
				sTime = 0.5f;
			}

            Debug.Log(bonusMode);

			if (!bonusMode)
			{
				// Pays the round's win times the bet plus the balloons over 0.05 seconds;
				// PlusResultMoney also zeroes the balloon total and the win label.
				PlusResultMoney(totalScore * bet + balloonScore, 0.05f);
				ButtonSpriteSet(0, 0, 1, "spin", 1, true, 1);
				stateCount = 0;
				if (isAuto)
				{
					// In auto play this queues the next spin press.
					autoWaiting = true;
				}
			}
			else
			{
                stateCount = 0;
                ButtonSpriteSet(0, 0, 1, "spin", 1, true, 1);

				if (isAuto)
				{
					autoWaiting = true;
				}
			}
        }
	}
#endregion
    
	/// <summary>
	/// The icon on _btnArray[1] follows the mute flag; nothing changes without a sound manager.
	/// </summary>
	public void SetSoundImage()
	{
		if (GameSoundManager._instance != null)
		{
			if (GameSoundManager._instance._mute == false)
			{
				_btnArray[1].uiSprite.spriteName = "sound";
			}
			else if (GameSoundManager._instance._mute == true)
			{
				_btnArray[1].uiSprite.spriteName = "mute_sound";
			}
		}
	}

	/// <summary>
	/// Jumps to the last betting step, under the same locks as PlusBet.
	/// </summary>
	public void SetMaxBet()
	{
		if (isInput && stateCount != 2)
		{
			betIndex = payData.betting.Length - 1;
			SetBet();
		}
	}
    public void SoundControl()
    {
       if(GameSoundManager._instance != null)
       {
           GameSoundManager._instance.SoundControl();
       } 
			
        Debug.Log(GameSoundManager._instance._mute);

		SetSoundImage();
    }

    public void TestBtn()
    {
        for (int i = 0; i < lineList.Length; i++ )
        {
            lineList[i].fi = false; 
        }
    }

	// 버튼 스프라이트 변경
	public void ButtonSpriteSet(int btnIndex, int spriteIndex, int state, string text = "", int color = 1, bool collider = true, float alpha = 1)
	{
		// Only btnIndex and text are read: text becomes the sprite name, and the sprite is resized
		// to its pixel size.
		_btnArray[btnIndex].uiSprite.spriteName = text;

		_btnArray[btnIndex].uiSprite.MakePixelPerfect();
	}

	void BtnEnableChange(int index, Color col, bool enable)
	{
		// Tints every sprite under the button and switches its collider on or off, so a grey
		// button also stops taking clicks.
		UISprite[] sprites = _btnArray[index].GetComponentsInChildren<UISprite>();

		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].color = col;
		}

		_btnArray[index].uiBtnCollider.enabled = enable;
	}

	public void _makeArray()
	{
		StartCoroutine("MakeArray");
	}

	IEnumerator MakeArray()
	{
		// Replaces the list rather than adding to it, so any triples still left are dropped.
		arrayList = new List<int[]>();
		int count = 0;
		for (int i = 0; i < 300; i++)
		{
			count = 0;
			int[] array = new int[3];
			while (count < 3)
			{
				// Weighted draw: below 0.44 gives 0 to 3, below 0.64 gives 4 to 5, below 0.79
				// gives 6 to 7, below 0.88 gives 8, below 0.95 gives 9 to 10, below 0.98 gives 11,
				// and below 1 gives 12. Unity's float Range can return 1 itself, which falls to
				// the last branch.
				float value = Random.Range(0.0f, 1.0f);
				int rand;
				if (value < 0.44f)
					rand = Random.Range(0, 4);
				else if (value < 0.64f)
					rand = Random.Range(4, 6);
				else if (value < 0.79f)
					rand = Random.Range(6, 8);
				else if (value < 0.88f)
					rand = 8;
				else if (value < 0.95f)
					rand = Random.Range(9, 11);
				else if (value < 0.98f)
					rand = 11;
				else if (value < 1f)
					rand = 12;
				else
					rand = Random.Range(0, 6);

				bool same = false;
				for (int j = 0; j < count; j++)
				{
					if (array[j] == rand)
					{
						same = true;
						break;
					}
				}

				// A value already in the triple is drawn again.
				if (same == false)
				{
					array[count] = rand;
					count++;
				}
			}

			arrayList.Add(array);
		}

        yield return null;
	}

	/// <summary>
	/// Drops the five oldest triples after each round; 300 - 5k falls below 100 on the 41st round
	/// (95 left), which triggers a fresh set of 300.
	/// </summary>
	public void DeleteArray()
	{
		//이미 불러간 배열은 삭제 후 누적량이 일정 이하일 때 재배열 요청
		for (int i = 0; i < 5; i++)
		{
			arrayList.RemoveAt(0);
		}

		if (arrayList.Count < 100)
		{
			_makeArray();
		}
	}

	/// <summary>
	/// Start event: the single meter value is the running bet total times denom, placed at the same
	/// position as its code in meterCodeList.
	/// </summary>
	void Send_GameStartEvent()
	{
		// Create data
		Dictionary<string,object> socketDic = new Dictionary<string, object>();
        socketDic.Add("address", 1);
		socketDic.Add("type", "ONES_event");
		socketDic.Add("code", 126);
		socketDic.Add("gameNum", gameNum);

        Debug.Log(denom);

        List<int> meterCodeList = new List<int>();
        meterCodeList.Add(0);         // GameStart = 0

        List<long> meterValueList = new List<long>();
        meterValueList.Add(totalPlaybet * denom);

		socketDic.Add("meterCode", meterCodeList);
		socketDic.Add("meterValue", meterValueList);

		if (SocketManager._instance != null)
		{
			SocketManager._instance.SocketSendAction(socketDic);
		}
	}



	void Send_GameEndEvent()
	{
		// Create data
		Dictionary<string,object> socketDic = new Dictionary<string, object>();
        socketDic.Add("address", 1);
		socketDic.Add("type", "ONES_event");
		socketDic.Add("code", 127);
		socketDic.Add("gameNum", gameNum);

		List<int> meterCodeList = new List<int>();
		meterCodeList.Add(12);	        // Ending Meter Value
		meterCodeList.Add(6);			// Game Wins Meter Value
		meterCodeList.Add(7);			// Game Loses Meter Value
		meterCodeList.Add(28); // Electronic Transfer Out  


		// Values line up with meterCodeList by position: ending balance times denom, win count,
		// loss count and the running win points. The win points add this round's win times the bet
		// plus the balloon score, times denom.
		List<long> meterValueList = new List<long>();

        Debug.Log(denom);

		meterValueList.Add(money * denom);		// 하단의 누적 채점 정보 값
		meterValueList.Add(winCount);		// 누적 승리 횟 수
		meterValueList.Add(loseCount);		// 누적 패배 횟 수
		totalWinPoint = totalWinPoint + (totalScore * bet + balloonScore) * denom;
		meterValueList.Add(totalWinPoint);	// 참가하여 승리한 누적 포인트

		socketDic.Add("meterCode", meterCodeList);
		socketDic.Add("meterValue", meterValueList);

		if (SocketManager._instance != null)
		{
			SocketManager._instance.SocketSendAction(socketDic);
		}
	}

	IEnumerator MakeBalloon()
	{
		// Releases 3 to 6 balloons (the int upper bound is excluded), each after a random pause
		// scaled by the count; with 4 balloons each pause is 0.04 to 0.2 seconds.
		int bCount = Random.Range(3, 7);
		for (int i = 0; i < bCount; i++)
		{
			GameObject obj = NGUITools.AddChild(gameObject, _balloonPrefab);
			BalloonObject balloon = obj.GetComponent<BalloonObject>();
			balloon.Init();
			yield return new WaitForSeconds(Random.Range((bCount * 0.01f), (bCount * 0.05f)));
		}

		yield return null;
	}

	/// <summary>
	/// Balloons report their points here; the win label shows the line win times the bet plus every
	/// balloon point so far.
	/// </summary>
	public void SetBalloonScore(int score)
	{
		balloonScore = balloonScore + score;
		SetWin(totalScore * bet + balloonScore);
	}

    public void DisableGame()
    {
        StartCoroutine("_disableGame");
    }

    /// <summary>
    /// Waits frame by frame until isGamePlaying is false, then stops auto play and the sound.
    /// </summary>
    IEnumerator _disableGame()
    {
        while (true)
        {
            if(isGamePlaying == false)
            {
                EndGameCollect();
                break;
            }
            yield return null;
          
        }
        yield return null;
    }

	/// <summary>
	/// Shows SocketManager's _ciScreen, stops auto play and its driver, leaves the button on the
	/// auto sprite and silences both audio channels.
	/// </summary>
	public void EndGameCollect()
	{
		SocketManager._instance._ciScreen.SetActive(true);
		autoWaiting = false;
		StopCoroutine("_autoWaiting");
		ButtonSpriteSet(3, 0, 1, "stop1", 1, true, 1);
		isAuto = false;
		ButtonSpriteSet(3, 0, 1, "auto", 1, true, 1);
		GameSoundManager._instance.EffectAudioStop();
		GameSoundManager._instance.MainAudioStop();
	}

	public int GetMoney()
	{
		// The balance including the win that has not been collected yet (shown until collect).
		return money + (stateCount == 2 ? totalScore * bet : 0) + balloonScore;
	}

	/// <summary>
	/// Returns to the first betting step.
	/// </summary>
	public void InitBet()
	{
		betIndex = 0;
		SetBet();
	}

	/// <summary>
	/// Counts the win label up from curr by 0.2 per frame until it reaches result, or jumps
	/// straight to result when winaniSkip is set, then stops the main audio. Example: 0 to 10 takes
	/// about 50 frames, under a second at the 60 frames per second set in Start. A result not above
	/// curr finishes on the first frame.
	/// </summary>
	IEnumerator WinScoreAnimation(float curr, float result)
	{
		float score = curr;

		Debug.Log("SDFSDF");

		while (true)
		{
			if (score >= result)
			{
				winaniSkip = false;
				winLabel.text = result.ToString("#,##0");
                if (GameSoundManager._instance != null)
                    GameSoundManager._instance.MainAudioStop();
                StopCoroutine(coinIEnumrator);
				break;
			}
			
			score += 0.2f;
			if (winaniSkip == true)
			{
				score = result;
				winaniSkip = false;
				winLabel.text = result.ToString("#,##0");
                if (GameSoundManager._instance != null)
                    GameSoundManager._instance.MainAudioStop();
                StopCoroutine(coinIEnumrator);
				break;
			}
			winLabel.text = score.ToString("#,##0");
			yield return null;
		}

		yield return null;
	}

    public void ShowPayTable()
    {
        _popupPayTable.SetActive(true);
    }

}
