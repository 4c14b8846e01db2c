/*
 * Checks the machine's core play: charging the bet, stepping and stopping the reels, scoring the
 * twenty lines, paying wins, bet steps, auto play, the pay table, sound and leaving the scene.
 * Tests queue a window with Play.NextWindow, drive the scene with clicks and waits, and read money
 * and labels back from the screen text and private fields through Play.Get. Win and Loss are also
 * used by the bonus and host tests; money starts at 10,000 and a spin at the opening bet costs 20.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MachineTests : PlayTests
{
	// The middle line pays three 5s (40 line units); nothing else pays.
	public const string Win = "0 1 2 3 4/5 5 5 6 7/8 9 10 0 1";
	public const string Loss = "0 1 2 3 4/5 6 7 8 9/10 0 1 2 3";

	/// <summary>
	/// Substring(7) drops "Money: " and AllowThousands accepts the separators, so "Money: 10,020"
	/// gives 10020.
	/// </summary>
	public static int Money(string screen)
	{
		return int.Parse(Play.Line(screen, "Money").Substring(7), NumberStyles.AllowThousands);
	}

	[Fact]
	public void ASpinChargesTheBetStepsTheReelsScoresTheWindowAndCollectPaysTheWin()
	{
		Play.Machine();
		Play.NextWindow(Win);
		Assert.Contains("Spin(stop)", Play.Do("click Spin"));
		// The bet is taken as soon as the reels start, before any result shows.
		Assert.Equal(9980, GlobalVarManager.instance.GetCoinValue());
		Assert.InRange(Play.Reels()[4].counter, 1, 31);
		var screen = Play.Do("wait 3.2");
		Assert.Contains(Play.WindowOnScreen(Win), screen);
		Assert.Contains("Score: 40\n", screen);
		Assert.Contains("Spin(collect)", screen);
		// Just after the stop the win is still counting up on the label, so it reads below 40.
		Assert.InRange(int.Parse(Play.Line(screen, "WinAmount").Substring(11)), 0, 39);
		Assert.True(LinePathGroup._instance._path.enabled);
		Assert.Equal("1", ((UISprite)Play.Get(Play.Reels()[2].items[3], "choice")).spriteName);
		Assert.Contains("WinAmount: 40\n", Play.Do("wait 4"));
		// Spin in its collect state pays the win: 9,980 + 40 = 10,020.
		screen = Play.Do("click MaxBet", "click Spin", "wait 0.5");
		Assert.Equal(10020, Money(screen));
		Assert.Contains("Spin(spin)", screen);
	}

	[Fact]
	public void ALosingSpinGoesBackToSpinAndTooLittleMoneyDoesNotSpin()
	{
		var machine = Play.Machine();
		// 30 covers one 20 bet and leaves 10, too little for a second one.
		machine.SetMoney(30, false);
		Play.NextWindow(Loss);
		var screen = Play.Do("click Spin", "wait 3.5");
		Assert.Contains("Spin(spin)", screen);
		Assert.Equal(10, Money(screen));
		screen = Play.Do("click Spin", "wait 1");
		Assert.Contains("Spin(spin)", screen);
		// The second click starts nothing: the old window stays and no money is taken.
		Assert.Contains(Play.WindowOnScreen(Loss), screen);
		Assert.Equal(10, Money(screen));
	}

	[Theory]
	[InlineData("0 1 2 3 4/5 12 5 6 7/8 9 10 0 1", 40)]		// a wild inside the line
	[InlineData("0 1 2 3 4/12 5 5 6 7/8 9 10 0 1", 40)]		// a wild at the head takes the next symbol
	[InlineData("11 1 2 3 11/5 6 7 8 9/10 0 1 2 3", 5)]		// two scatters pay anywhere
	[InlineData("0 1 2 3 4/5 5 11 5 5/8 9 10 0 1", 0)]		// a scatter breaks the line
	public void TheTwentyLinesAreScoredWithWildsAndScatters(string window, int score)
	{
		var machine = Play.Machine();
		Play.SetWindow(window);
		// FindMatch is called through reflection on the window set in place, with no spin or
		// animation.
		Play.Call(machine, "FindMatch", 0, 2);
		Assert.Equal(score, Play.Get(machine, "totalScore"));
	}

	[Fact]
	public void PressingDuringASpinStopsTheReelsEarlyOnTheDrawnResult()
	{
		var machine = Play.Machine();
		// The first five triples of arrayList are what the next spin shows, one per reel, top to
		// bottom on items 2 to 4.
		var drawn = machine.arrayList.Take(5).ToArray();
		Play.Do("click Spin", "wait 0.3", "click Spin", "wait 0.8");
		var reels = Play.Reels();
		Assert.All(reels, r => Assert.Equal(0, r.counter));
		for (int reel = 0; reel < 5; reel++)
			Assert.Equal(drawn[reel], Enumerable.Range(2, 3).Select(i => reels[reel].items[i].GetTileType()));
	}

	[Fact]
	public void ThePoolHoldsDistinctTriplesWithEverySymbolAndASpinDropsTheFiveItUsed()
	{
		var machine = Play.Machine();
		Assert.All(machine.arrayList, t => Assert.Equal(3, t.Distinct().Count()));
		Assert.Contains(machine.arrayList, t => t.Contains(0));
		// Triples 6 to 10 are read before the spin, which drops the first five so these move up to
		// the front.
		var next = machine.arrayList.Skip(5).Take(5).ToArray();
		Play.Do("click Spin", "wait 3.5");
		Assert.Equal(next, machine.arrayList.Take(5));
	}

	[Fact]
	public void BetStepsWrapRoundAndThePerLineBetAndPayTableFollow()
	{
		var machine = Play.Machine();
		var betting = machine.payData.betting;
		var pays = PayTableInfo._instance._lblList;
		// The machine opens on the first bet step, so BetMinus wraps round to the last.
		Assert.Contains("Bet: " + betting[^1].ToString("#,##0"), Play.Do("click BetMinus"));
		Assert.Equal(betting[^1] / 20, machine.GetTotalBetPerline());
		// Each pay label is its pay-table entry times the per-line bet, which is the total bet
		// split over twenty lines.
		Assert.Equal((machine.payData.table[0, 2] * betting[^1] / 20).ToString("#,###"), pays[0].text);
		Assert.Contains("Bet: " + betting[0] + "\n", Play.Do("click BetPlus"));
		Assert.Equal(1, machine.GetTotalBetPerline());
		Assert.Contains("Bet: " + betting[1] + "\n", Play.Do("click BetPlus"));
		Assert.Equal((machine.payData.table[12, 4] * betting[1] / 20).ToString("#,###"), pays[22].text);
		Play.Do("click BetMinus", "click MaxBet");
		Assert.Equal(betting[^1] / 20, machine.GetTotalBetPerline());
	}

	[Fact]
	public void AutoSpinsAndCollectsByItselfUntilSwitchedOff()
	{
		var machine = Play.Machine();
		Assert.Contains("Auto(stop1)", Play.Do("click Auto", "wait 30"));
		var games = (int)Play.Get(machine, "winCount") + (int)Play.Get(machine, "loseCount");
		Assert.True(games > 3);
		Assert.Contains("Auto(auto)", Play.Do("click Auto", "wait 10"));
		// Switching auto off lets a game already under way finish, so at most one more is counted.
		Assert.InRange((int)Play.Get(machine, "winCount") + (int)Play.Get(machine, "loseCount"), games, games + 1);
	}

	[Fact]
	public void HoldingSpinForASecondStartsAuto()
	{
		var machine = Play.Machine();
		// 0.9 s of holding does not start auto yet; by 1.1 s it has started and the first bet is
		// charged.
		Play.Do("hold Spin", "wait 0.9");
		Assert.False(machine.isAuto);
		Assert.Contains("Auto(stop1)", Play.Do("wait 0.2"));
		Assert.Equal(9980, GlobalVarManager.instance.GetCoinValue());
		Play.Do("wait 10");
		Assert.True((int)Play.Get(machine, "winCount") + (int)Play.Get(machine, "loseCount") > 1);
	}

	[Fact]
	public void PayTableOpensWithItsPaysAndClosesAndTheInfoPanelSlidesAway()
	{
		var machine = Play.Machine();
		var screen = Play.Do("click MaxBet", "click PayTable");
		Assert.Contains("PayTablePopup", Play.Line(screen, "open"));
		Assert.Equal(23, screen.Split('\n').Count(l => l.StartsWith("Pay") && char.IsDigit(l[3])));
		Assert.Contains("Pay1: 1,000\n", screen);
		Assert.Contains("Pay23: 100,000\n", screen);
		Assert.DoesNotContain("PayTablePopup", Play.Do("click ClosePayTable"));
		Assert.DoesNotContain("Info", Play.Line(Play.Do("click CloseInfo", "wait 1"), "open"));
		Assert.Equal(800f, machine.infoPanel.localPosition.y);
	}

	[Fact]
	public void TheSoundButtonMutesAndUnmutes()
	{
		Play.Machine();
		Assert.Contains("Sound(mute_sound)", Play.Do("click Sound"));
		Play.Do("click Spin");
		Assert.False(((AudioSource)Play.Get(GameSoundManager._instance, "mainAudio")).isPlaying);
		Assert.Contains("Sound(sound)", Play.Do("click Sound"));
	}

	[Fact]
	public void EscapeAsksBeforeLeavingAndMenuGoesBackToTheLobby()
	{
		Play.Machine();
		Assert.Contains("QuitGame", Play.Line(Play.Do("key Escape"), "open"));
		Assert.DoesNotContain("QuitGame", Play.Line(Play.Do("click Cancel"), "open"));
		Assert.StartsWith("[Menu]", Play.Do("click Menu"));
	}

	[Fact]
	public void TheTileAnimationsAndSceneEffectsRun()
	{
		Play.Machine();
		Play.NextWindow(Win);
		Play.Do("click Spin", "wait 3.5");
		var tile = Play.Reels()[0].items[3];
		Assert.True(tile._animationTile.enabled);
		// The winning tile shows symbol 5, so its animation uses atlas 5, and the frame must
		// change within 0.2 s.
		Assert.Same(LoadAnimationImage._instance._tileAtlas[5], tile._animationTile.atlas);
		var frame = tile._animationTile.spriteName;
		Play.Do("wait 0.2");
		Assert.NotEqual(frame, tile._animationTile.spriteName);
		Assert.True(Play.Find<UvAnimation>().GetComponent<Renderer>().material.mainTextureOffset.x < 0);
		Assert.False(Play.Find<ReelFx>().transform.FindChild("BoxFx").GetComponent<UISprite>().enabled);
	}
}
