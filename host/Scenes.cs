/*
 * Builds every scene and prefab in code. Register fills Engine.scenes with builder actions and
 * registers prefab recipes and sprites with Resources. The engine runs a builder inside
 * Engine.Build when its scene loads, and runs a recipe each time its prefab is instantiated. The
 * helpers create named objects under a parent and attach components, and each builder wires those
 * components into the fields of the scripts that use them. No Awake runs until the whole batch is
 * built, so every field is set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The scene table and its scenes, built in code with blank placeholder art: each builder makes
// the objects that the scripts look up and sets the fields that the engine's inspector would.
public static class Scenes
{
	/// <summary>
	/// Scene indices follow the order of Add: Splash is 0, Menu is 1, and Game0 to Game2 are 2 to
	/// 4. Application.LoadLevel(int) and loadedLevelName resolve against these indices.
	/// </summary>
	public static void Register()
	{
		Engine.scenes.Add(new KeyValuePair<string, Action>("Splash", Splash));
		Engine.scenes.Add(new KeyValuePair<string, Action>("Menu", Menu));
		for (int i = 0; i < 3; i++)
		{
			// Every lambda shares the one for variable, so without this copy all three would call
			// Game(3). The copy gives Game1 the stage 1.
			int stage = i;
			Engine.scenes.Add(new KeyValuePair<string, Action>("Game" + i, () => Game(stage)));
		}
		Resources.Register("Prefab/QuitGame", GameObject.Prefab("QuitGame", QuitPrompt));
		// Forty blank sprites, winline_0 to winline_39, are stored as a Sprite array, the only
		// shape Resources.LoadAll returns for a path.
		Resources.Register("winline/winline20", Enumerable.Range(0, 40).Select(i => new Sprite { name = "winline_" + i }).ToArray());
	}

	/// <summary>
	/// A null parent makes a root object, which the next scene load destroys unless it is marked to
	/// survive. During a build batch, SetActive(true) leaves Awake for the end of the batch.
	/// </summary>
	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Stores on a Click component the target's game object, the method name and an optional
	/// argument. It returns the button's object so callers can add more components.
	/// </summary>
	static GameObject Button(string name, Transform parent, Component target, string method, object arg = null)
	{
		var click = Add<Click>(name, parent);
		click.target = target.gameObject;
		click.method = method;
		click.arg = arg;
		return click.gameObject;
	}

	// A bottom button of the machine, with the sprite and collider that SlotMachine switches.
	static ButtonClass MachineButton(string name, Transform parent, Component target, string method, string sprite)
	{
		var button = Button(name, parent, target, method).AddComponent<ButtonClass>();
		button.uiSprite = button.gameObject.AddComponent<UISprite>();
		button.uiSprite.spriteName = sprite;
		button.uiBtnCollider = button.gameObject.AddComponent<BoxCollider>();
		return button;
	}

	/// <summary>
	/// open is stored for later reading, so a lambda passed here may use fields that are assigned
	/// after this call.
	/// </summary>
	static GameObject Popup(string name, Transform parent, bool active, Func<bool> open = null)
	{
		var go = Obj(name, parent, active);
		go.AddComponent<Popup>().open = open;
		return go;
	}

	/// <summary>
	/// Each call makes a new UI Root and returns its Camera child's transform, under which the
	/// scene's content goes.
	/// </summary>
	static Transform UIRoot()
	{
		return Add<Camera>("Camera", Obj("UI Root", null).transform).transform;
	}

	static void Splash()
	{
		var camera = UIRoot();
		var splash = Add<Splash>("Splash", camera);
		// Skip is then made inactive, so its behaviours are not awoken until something activates
		// it.
		splash._skip = Button("Skip", camera, splash, "SkipScene");
		splash._skip.SetActive(false);
		var login = Popup("SignIn", camera, true).AddComponent<SelectLoginPlatform>();
		splash._selectLogin = login.gameObject;
		Button("Google", login.transform, login, "GoogleLogin");
		Button("Facebook", login.transform, login, "FaceBookLogin");
		Button("Guest", login.transform, login, "GuestLogin");
		Add<GPGMManager>("GPGMManager", null);
	}

	static GameObject QuitPrompt()
	{
		var quit = Popup("QuitGame", null, true).AddComponent<QuitGame>();
		quit._quitMessage = Label("QuitMessage", quit.transform, "Quit the game?");
		Button("OK", quit.transform, quit, "StartQuitGame");
		Button("Cancel", quit.transform, quit, "QuitCancle");
		return quit.gameObject;
	}

	static void Menu()
	{
		var lobby = Add<LobbyManager>("Lobby", UIRoot());
		var t = lobby.transform;
		lobby.moneyLabel = Label("Money", t);
		lobby.levelLabel = Label("Level", t);
		lobby.xpLabel = Label("Xp", t);
		lobby.bonusLabel = Label("Bonus", t);
		lobby.xpBar = Add<UISprite>("XpBar", t);
		lobby.cashSound = Add<AudioSource>("CashSound", t);
		lobby.cashSound.clip = new AudioClip { name = "cash" };
		// The open test reads lobby.coinDrop when called, so it needs the next two lines to have
		// run. It reports open while the first of the eight coins is active.
		var coins = Popup("CoinDrop", t, true, () => lobby.coinDrop.coins[0].activeSelf);
		lobby.coinDrop = coins.AddComponent<CoinDrop>();
		lobby.coinDrop.coins = Enumerable.Range(0, 8).Select(i => Obj("Coin" + i, coins.transform)).ToArray();
		var pager = Obj("Pager", t);
		pager.AddComponent<UIScrollView>();
		lobby.panelPager = pager.transform;
		for (int i = 0; i < 3; i++)
		{
			// Each page passes its index to GoMenu, and pages sit 328 apart, at x 0, 328 and 656.
			var page = Button("Game" + i, pager.transform, lobby, "GoMenu", i);
			page.AddComponent<UIButton>();
			page.transform.localPosition = new Vector3(328 * i, 0, 0);
		}
		Button("Prev", t, lobby, "MovePrev");
		Button("Next", t, lobby, "MoveNext");
		Button("Bonus", t, lobby, "CorrectBonus");
		Button("Shop", t, lobby, "OpenShop");
	}

	static void Game(int stage)
	{
		var camera = UIRoot();
		// Every game scene builds a GameSoundManager, but a later one destroys itself in Awake.
		// The clips that stay are therefore the first one's 21: sound0 to sound20, at indices 0 to
		// 20.
		var sound = Add<GameSoundManager>("GameSoundManager", null);
		sound._audioClips = Enumerable.Range(0, 21).Select(i => new AudioClip { name = "sound" + i }).ToArray();
		Add<LoadAnimationImage>("LoadAnimationImage", null);

		var machine = Add<SlotMachine>("Machine", camera);
		var m = machine.transform;
		machine.stageNo = stage;
		// Prefabs hold recipes, so each instantiation of a tile, scatter bonus or balloon builds a
		// fresh copy.
		machine.cellItemPrefab = GameObject.Prefab("Tile", TilePrefab);
		machine._scatterBonusPrefab = GameObject.Prefab("ScatterBonus", ScatterBonusPrefab);
		machine._balloonPrefab = GameObject.Prefab("Balloon", () => Add<BalloonObject>("Balloon", null).gameObject);
		machine.highlightLine = Add<HightlightRenders>("HighlightLine", m);
		machine.highlightLine.lineRenderers = Enumerable.Range(0, 6).Select(i => Add<LineRenderer>("Segment" + i, machine.highlightLine.transform)).ToArray();
		machine.moveSprite = Add<MoveSprite>("Actor", camera);
		Add<UvAnimation>("Background", camera).gameObject.AddComponent<Renderer>();
		for (int i = 0; i < 5; i++)
		{
			var fx = Add<ReelFx>("ReelFx" + (i + 1), m);
			Add<UISprite>("BoxFx", fx.transform);
			Add<UISprite>("LineFx", fx.transform);
		}

		var lines = Add<LinePathGroup>("LinePathGroup", m);
		lines._path = Add<UITexture>("Path", lines.transform);
		// Range(1, 20) yields 1 to 20, giving twenty paths, LinePath1 to LinePath20, at indices 0
		// to 19.
		lines.linePath = Enumerable.Range(1, 20).Select(i =>
		{
			var path = Add<LinePath>("LinePath" + i, lines.transform);
			path.start = Add<UI2DSprite>("Start", path.transform);
			path.end = Add<UI2DSprite>("End", path.transform);
			path.path = Add<UITexture>("Path", path.transform).gameObject;
			return path;
		}).ToArray();

		var top = Obj("Top", camera).transform;
		machine.moneyLabel = Label("Money", top);
		machine.levelLabel = Label("Level", top);
		machine._lblID = Label("MachineId", top);
		machine._denom = Label("Denom", top, "100 P");
		// Hidden starts inactive, so its three labels are inactive in the hierarchy and get no
		// Awake, Start or Update until Hidden is activated.
		var hidden = Obj("Hidden", camera, false).transform;
		machine.freeSpinsLabel = Label("FreeSpins", hidden);
		machine.levelUpLabel = Label("LevelUp", hidden);
		machine.TestLabel = Label("XmlPath", hidden);

		var bottom = Obj("Bottom", camera).transform;
		var spin = MachineButton("Spin", bottom, machine, "DoSpin", "spin");
		spin.GetComponent<Click>().holdMethod = "PressSpin";
		spin.gameObject.AddComponent<UIEventTrigger>();
		Add<UISprite>("BgSpin", spin.transform);
		Add<UISprite>("TitleSpin", spin.transform);
		var win = Obj("Win", bottom).transform;
		Add<UISprite>("BgWinBox", win);
		machine.winLabel = Label("WinAmount", win);
		// The order fixes the indices: 0 Spin, 1 Sound, 2 Gamble, 3 Auto.
		machine._btnArray = new[]
		{
			spin,
			MachineButton("Sound", bottom, machine, "SoundControl", "sound"),
			MachineButton("Gamble", bottom, machine, "ReadyGamble", "b_gamble"),
			MachineButton("Auto", bottom, machine, "Auto", "auto"),
		};
		machine.betGroup = Obj("BetGroup", bottom);
		machine.betLabel = Label("Bet", machine.betGroup.transform);
		Button("BetMinus", machine.betGroup.transform, machine, "MinusBet");
		Button("BetPlus", machine.betGroup.transform, machine, "PlusBet");
		Button("MaxBet", machine.betGroup.transform, machine, "SetMaxBet");
		Button("PayTable", bottom, machine, "ShowPayTable");
		Button("PlaySpin", bottom, machine, "PlaySpin");
		Button("Menu", bottom, machine, "GoMenu");

		machine.msg = Popup("FreeGamesStart", camera, false);
		Label("FreeGamesStartMsg", machine.msg.transform, "12 Free Games!");
		machine.freeMsgGroup = Popup("FreeGames", camera, false);
		machine._freeMsg = Label("FreeGamesCount", machine.freeMsgGroup.transform);
		machine._scatterResult = Popup("FreeGamesResult", camera, false);
		machine._resultMsg = Label("FreeGamesWin", machine._scatterResult.transform);

		// Reports open while the panel's local y is below 800. It reads machine.infoPanel, which
		// is assigned two lines below, and the tween starts disabled.
		var info = Popup("Info", camera, true, () => machine.infoPanel.localPosition.y < 800f);
		info.AddComponent<TweenPosition>().enabled = false;
		machine.infoPanel = info.transform;
		Button("CloseInfo", info.transform, machine, "ClosePayTable");

		var table = Popup("PayTablePopup", camera, false);
		machine._popupPayTable = table;
		var payInfo = Add<PayTableInfo>("PayTableInfo", camera);
		payInfo._table = table;
		// Range(1, 23) gives twenty-three labels, Pay1 to Pay23, at indices 0 to 22.
		payInfo._lblList = Enumerable.Range(1, 23).Select(i => Label("Pay" + i, table.transform)).ToArray();
		Button("ClosePayTable", table.transform, payInfo, "CloseBtn");

		var mini = Popup("MiniGamePanel", camera, true, () => machine.miniGamePanel.localPosition.y == 0);
		mini.GetComponent<Popup>().covers = true;
		var wheel = Add<GambleWheel>("Wheel", mini.transform);
		wheel.stakeLabel = Label("Stake", wheel.transform);
		wheel.resultLabel = Label("Landed", wheel.transform);
		Button("Red", wheel.transform, wheel, "PickRed");
		Button("Black", wheel.transform, wheel, "PickBlack");
		Button("Collect", wheel.transform, wheel, "Collect");

		var socket = Add<SocketManager>("SocketManager", null);
		socket._ciScreen = Popup("CIScreen", camera, false);
		socket._con = Popup("Connection", camera, true);
		Label("ConnectionWarning", socket._con.transform, "No link to the slot host");
		socket._loc = Label("Location", top);
		socket._rankGroup = Popup("Rank", camera, false);
		socket._rank = Label("RankMsg", socket._rankGroup.transform);
	}

	static GameObject TilePrefab()
	{
		var tile = Add<Tile>("Tile", null);
		var t = tile.transform;
		tile.sprites = Enumerable.Range(0, 13).Select(i => "symbol_" + i).ToArray();
		tile.atlas = new UIAtlas { name = "Symbols" };
		Obj("Shape", t);
		Add<UISprite>("Choice", t);
		// The multiplier sprite starts disabled, and its Onoff component targets that same sprite.
		tile._scatterBonus = Add<UISprite>("Multiplier", t);
		tile._scatterBonus.enabled = false;
		tile._scatterBonus.gameObject.AddComponent<Onoff>().target = tile._scatterBonus;
		tile._animationTile = Add<UISprite>("Animation", t);
		tile._animationTile.enabled = false;
		tile._scoreGroup = Obj("ScoreGroup", t);
		tile._score = Label("Score", tile._scoreGroup.transform);
		tile._scoreRect = Add<UISprite>("ScoreRect", tile._scoreGroup.transform);
		return tile.gameObject;
	}

	static GameObject ScatterBonusPrefab()
	{
		var bonus = Popup("ScatterBonus", null, true).AddComponent<ScatterBonus>();
		bonus.sound = new[] { new AudioClip { name = "bomb" }, new AudioClip { name = "select" } };
		bonus._audioSource = bonus.gameObject.AddComponent<AudioSource>();
		// Five bottles whose index field equals their array position, 0 to 4.
		bonus._bottle = Enumerable.Range(0, 5).Select(i =>
		{
			var bottle = Add<Bottle>("Bottle" + i, bonus.transform);
			bottle.index = i;
			bottle.sprite = bottle.gameObject.AddComponent<UISprite>();
			bottle.label = Label("BottleMultiplier", bottle.transform);
			return bottle;
		}).ToArray();
		return bonus.gameObject;
	}
}
