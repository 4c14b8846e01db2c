/*
 * Covers the splash screen and the lobby: when Skip appears, the quit prompt, sign-in, status read
 * from saved state, the timed bonus, paging and opening a machine. Lobby launches, waits out the
 * splash and skips to the menu; passing Play.DataFolder relaunches on the data an earlier launch
 * saved, so PlayerPrefs set in a test show on the next launch.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SplashTests : PlayTests
{
	[Fact]
	public void SkipShowsAfterASecondAndAHalfAndOpensTheLobby()
	{
		Assert.DoesNotContain("Skip", Play.Launch());
		Assert.DoesNotContain("Skip", Play.Do("wait 1.4"));
		// Skip appears between 1.4 and 1.6 s after launch.
		Assert.Contains("buttons: Skip,", Play.Do("wait 0.2"));
		Assert.StartsWith("[Menu]", Play.Do("click Skip"));
	}

	[Fact]
	public void EscapeOpensTheQuitPromptWhoseCancelClosesAndOkQuits()
	{
		Play.Launch();
		var screen = Play.Do("key Escape");
		Assert.Equal("open: SignIn, QuitGame", Play.Line(screen, "open"));
		Assert.Contains("QuitMessage: Quit the game?", screen);
		Assert.Equal("open: SignIn", Play.Line(Play.Do("click Cancel"), "open"));
		Play.Do("key Escape", "click OK");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void GoogleSignInClosesTheScreenOnceSignedIn()
	{
		Play.Launch();
		Assert.Equal("open: ", Play.Line(Play.Do("click Google"), "open"));
	}

	[Fact]
	public void GuestClosesTheSignInScreenWithoutSigningIn()
	{
		Play.Launch();
		Assert.Equal("open: ", Play.Line(Play.Do("click Guest"), "open"));
	}
}

public class LobbyTests : PlayTests
{
	static string Lobby(string folder = null)
	{
		Play.Launch(1, folder);
		return Play.Do("wait 2", "click Skip", "wait 0.5");
	}

	static int Money(string screen)
	{
		return int.Parse(Play.Line(screen, "Money").Substring(7), NumberStyles.AllowThousands);
	}

	[Fact]
	public void StatusComesFromTheSavedState()
	{
		var screen = Lobby();
		Assert.Contains("Money: 10,000\nLevel: 1\nXp: 0\n", screen);
		Assert.Contains("XpBar: fill 0.00", screen);
		PlayerPrefs.SetInt("coin", 2500);
		PlayerPrefs.SetInt("level", 3);
		PlayerPrefs.SetInt("xp", 1000);
		screen = Lobby(Play.DataFolder);
		Assert.Contains("Money: 2,500\nLevel: 3\nXp: 1,000\n", screen);
		Assert.Contains("XpBar: fill 0.16", screen);
	}

	[Fact]
	public void BonusAddsTwoThousandOnceThenCountsDownTwoHours()
	{
		Lobby();
		var lobby = Play.Find<LobbyManager>();
		var screen = Play.Do("click Bonus");
		Assert.True(lobby.cashSound.isPlaying);
		Assert.Contains("CoinDrop", Play.Line(screen, "open"));
		// The 2,000 bonus counts up over about a second, so 0.2 s in the money lies between 10,000
		// and 12,000.
		Assert.InRange(Money(Play.Do("wait 0.2")), 10001, 11999);
		screen = Play.Do("wait 1");
		Assert.Equal(12000, Money(screen));
		// The bonus then counts down two hours, and a second click in that time adds nothing.
		Assert.Matches(@"Bonus: 01:59:\d\d", screen);
		Assert.Equal(12000, Money(Play.Do("click Bonus", "wait 1")));
		Assert.Equal(12000, GlobalVarManager.instance.GetCoinValue());
	}

	[Fact]
	public void PagesStayWithinBothEndsAndThePageOpenAtQuitOpensNextTime()
	{
		Lobby();
		Assert.Contains("Pager: x 0\n", Play.Do("click Prev", "wait 2"));
		// Each page is 328 wide; three Next clicks stop at the last page, at −656.
		Assert.Contains("Pager: x -656\n", Play.Do("click Next", "click Next", "click Next", "wait 2"));
		// Dragging past the last page leaves it at −656; dragging 200 the other way moves back one
		// page to −328.
		Assert.Contains("Pager: x -656\n", Play.Do("drag -100", "wait 2"));
		Assert.Contains("Pager: x -328\n", Play.Do("drag 200", "wait 2"));
		Play.Do("quit");
		// The page open at quit comes back on the next launch from the same folder.
		Assert.Contains("Pager: x -328\n", Lobby(Play.DataFolder));
	}

	[Fact]
	public void APageButtonSlidesToItsMachineAndOpensIt()
	{
		Lobby();
		// The lobby still shows 0.5 s after the click while the pager slides; the machine scene is
		// open 2 s later with stage 2.
		Assert.StartsWith("[Menu]", Play.Do("click Game2", "wait 0.5"));
		Assert.StartsWith("[Game2]", Play.Do("wait 2"));
		Assert.Equal(2, SlotMachine._instance.stageNo);
	}

	[Fact]
	public void ShopOpensThePublishersPageAndEscapeQuits()
	{
		Lobby();
		var output = new StringWriter();
		var standard = Console.Out;
		// OpenURL is read back from the console output while it is redirected.
		Console.SetOut(output);
		Play.Do("click Shop");
		Console.SetOut(standard);
		Assert.StartsWith("OpenURL: https://", output.ToString());
		// In the lobby Escape quits straight away, with no prompt to confirm.
		Play.Do("key Escape");
		Assert.True(Engine.quit);
	}
}
