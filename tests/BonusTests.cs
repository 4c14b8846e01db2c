/*
 * Drives the free-games, gamble and balloon bonuses through Play, which queues reel windows,
 * clicks buttons, advances game time and returns the screen as text lines. Each test opens a fresh
 * machine, so money starts at 10,000 and a paid spin leaves 9,980. The free-games tests also read
 * and set private fields through Play.Get and Play.Set to check scores and cut a round short.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests : PlayTests
{
	const string Scatters = "11 1 11 3 11/5 6 7 8 9/10 0 1 2 3";

	[Fact]
	public void ThreeScattersGiveTwelveFreeGamesWithBottleMultipliersPaidAtTheEnd()
	{
		var machine = Play.Machine();
		Play.NextWindow(Scatters);
		var screen = Play.Do("click Spin", "wait 3.5");
		Assert.Contains("FreeGamesStartMsg: 12 Free Games!\nFreeGamesCount: 0 / 12 Free Games\n", screen);
		Assert.DoesNotContain("BetPlus", screen);

		Play.NextWindow(MachineTests.Win);
		screen = Play.Do("click Spin", "wait 3");
		Assert.Contains("FreeGamesCount: 1 / 12 Free Games\n", screen);
		// A free game takes no bet and its win is held back, so money stays at the 9,980 left by
		// the spin that started the round.
		Assert.Equal(9980, MachineTests.Money(screen));
		screen = Play.Do("wait 5");
		var multiplier = new[] { 1, 2, 3, 5, 10 }[(int)Play.Get(machine, "scatterBonusIndex")];
		Assert.Contains("BottleMultiplier: x" + multiplier + "\n", screen);
		// The round score is the scatter pay of that first spin plus this 40 times the bottle
		// multiplier, e.g. 40 × 3 = 120 when scatterBonusIndex is 2.
		Assert.Equal(machine.payData.table[11, 2] + 40 * multiplier, Play.Get(machine, "bonusModeScore"));
		Assert.Contains("ScatterBonus", Play.Line(screen, "open"));
		var marked = Play.Reels()[0].items[3]._scatterBonus;
		Assert.Equal("multiplier_x" + multiplier, marked.spriteName);
		var blink = marked.enabled;
		Play.Do("wait 0.5");
		Assert.NotEqual(blink, marked.enabled);

		Play.NextWindow(Scatters);
		// Landing the scatters again during free games adds twelve more, so the total goes from 12
		// to 24.
		Assert.Contains("FreeGamesCount: 2 / 24 Free Games\n", Play.Do("click Spin", "click Spin", "wait 4"));

		// Setting the count to one makes the next free game the last.
		Play.Set(machine, "totalFreeSpins", 1);
		Play.NextWindow(MachineTests.Loss);
		Play.Do("wait 8");
		var total = (int)Play.Get(machine, "bonusModeScore");
		screen = Play.Do("click Spin", "click Spin", "wait 4");
		Assert.Contains("FreeGamesWin: " + total.ToString("#,##0") + "\n", screen);
		Assert.Contains("FreeGamesResult", Play.Line(screen, "open"));
		Assert.Equal(9980 + total, MachineTests.Money(screen));
		Assert.Contains("BetPlus", screen);
	}

	[Fact]
	public void ALastFreeGameThatWinsIsPaidOnceWithItsRound()
	{
		var machine = Play.Machine();
		Play.NextWindow(Scatters);
		Play.Do("click Spin", "wait 3.5");
		Play.Set(machine, "totalFreeSpins", 1);
		Play.NextWindow(MachineTests.Win);
		var screen = Play.Do("click Spin", "wait 8", "click Spin", "wait 4");
		Assert.Contains("FreeGamesResult", Play.Line(screen, "open"));
		// The 40 must be counted exactly once, together with the scatter pay of the round.
		Assert.Equal(9980 + machine.payData.table[11, 2] + 40, MachineTests.Money(screen));
	}

	// Wins 40, collects it and stakes it on the wheel.
	static string Gamble()
	{
		Play.NextWindow(MachineTests.Win);
		Play.Do("click Spin", "wait 4", "click Spin", "wait 0.5");
		return Play.Do("click Gamble", "wait 3.5");
	}

	[Fact]
	public void GambleDoublesOrLosesACollectedWinAndCollectReturnsIt()
	{
		// Seed 1 fixes the wheel's draws, so the first Red lands red and the later run of reds
		// repeats on every run.
		Play.Machine(seed: 1);
		var screen = Gamble();
		Assert.Contains("MiniGamePanel", Play.Line(screen, "open"));
		Assert.Equal("buttons: Red, Black, Collect", Play.Line(screen, "buttons"));
		Assert.Equal("no button Spin", Play.Do("click Spin"));
		Assert.Contains("Stake: 40\n", screen);
		Assert.Equal(9980, MachineTests.Money(screen));
		Assert.Contains("Stake: 80\n", Play.Do("click Red"));
		screen = Play.Do("click Collect", "wait 3.5");
		Assert.DoesNotContain("MiniGamePanel", Play.Line(screen, "open"));
		// Collect pays the doubled stake: 9,980 + 80 = 10,060.
		Assert.Equal(9980 + 80, MachineTests.Money(screen));

		Gamble();
		// Each red doubles the stake, 80, 160, 320 and so on, and the first other colour ends the
		// loop.
		for (int stake = 80; (screen = Play.Do("click Red")).Contains("Landed: red"); stake *= 2)
			Assert.Contains("Stake: " + stake.ToString("#,##0") + "\n", screen);
		Assert.DoesNotContain("MiniGamePanel", Play.Line(screen, "open"));
		// The next round charged 20 (10,060 − 20), and a lost stake pays nothing, so money stays
		// at 10,040.
		Assert.Equal(10040, MachineTests.Money(Play.Do("wait 3.5")));
	}

	[Fact]
	public void PlaySpinIsFreeAndReleasesBalloonsThatPayWhenPopped()
	{
		Play.Machine();
		Play.NextWindow(MachineTests.Loss);
		var screen = Play.Do("click PlaySpin", "wait 0.5");
		Assert.Equal(10000, MachineTests.Money(screen));
		var balloons = Engine.Objects.Count(o => o.name == "Balloon");
		Assert.InRange(balloons, 3, 6);
		screen = Play.Do("click Balloon");
		Assert.Equal(balloons - 1, Engine.Objects.Count(o => o.name == "Balloon"));
		// Substring(11) drops the "WinAmount: " prefix to read the popped balloon's prize.
		var popped = int.Parse(Play.Line(screen, "WinAmount").Substring(11));
		Assert.InRange(popped, 1, 5);
		screen = Play.Do("wait 3", "click Spin", "wait 0.5");
		Assert.Equal(10000 + popped, MachineTests.Money(screen));
		Play.NextWindow(MachineTests.Loss);
		screen = Play.Do("click Spin", "wait 3.5");
		Assert.Contains("Spin(spin)", screen);
		Assert.Equal(9980 + popped, MachineTests.Money(screen));
	}
}
