using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test ends the game and removes the data folder it made.
public abstract class PlayTests : IDisposable
{
	public virtual void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(Play.DataFolder))
			Directory.Delete(Play.DataFolder, true);
	}
}

// Launches the game as the start does, each time in a data folder of its own, and runs the
// start's commands.
static class Play
{
	public static string DataFolder;

	public static string Launch(int seed = 1, string folder = null)
	{
		Console.SetError(TextWriter.Null);
		DataFolder = folder ?? Path.Combine(Path.GetTempPath(), "slot-tests-" + Guid.NewGuid().ToString("N"));
		Application.dataPath = Path.Combine(DataFolder, "EVT_GAME_5_Data");
		return Launcher.Launch(seed);
	}

	public static string Do(params string[] commands)
	{
		string screen = null;
		foreach (var command in commands)
			screen = Launcher.Do(command);
		return screen;
	}

	// Opens machine `page` from the lobby, as a player would.
	public static SlotMachine Machine(int page = 0, int seed = 1, string folder = null)
	{
		Launch(seed, folder);
		Do("wait 2", "click Skip", "click Game" + page, "wait 2");
		return SlotMachine._instance;
	}

	public static T Find<T>() where T : Component
	{
		return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	public static Line[] Reels()
	{
		return Engine.Objects.Select(o => o.GetComponent<Line>()).Where(l => l != null).OrderBy(l => l.idx).ToArray();
	}

	// A window written as the screen prints it, top row first: "0 1 2 3 4/5 5 5 6 7/8 9 10 0 1".
	static int[][] Rows(string window)
	{
		return window.Split('/').Select(r => r.Split(' ').Select(int.Parse).ToArray()).ToArray();
	}

	public static void SetWindow(string window)
	{
		var rows = Rows(window);
		var reels = Reels();
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 3; row++)
				reels[reel].items[4 - row].SetTileType(rows[row][reel]);
	}

	// Makes the next spin land on this window: the pool's first five triples, bottom row first.
	public static void NextWindow(string window)
	{
		var rows = Rows(window);
		for (int reel = 0; reel < 5; reel++)
			SlotMachine._instance.arrayList[reel] = new[] { rows[2][reel], rows[1][reel], rows[0][reel] };
	}

	public static string WindowOnScreen(string window)
	{
		return string.Join("\n", Rows(window).Select(r => string.Join(" ", r.Select(v => v.ToString().PadLeft(2)))));
	}

	static FieldInfo Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
	}

	public static object Get(object target, string name)
	{
		return Field(target, name).GetValue(target);
	}

	public static void Set(object target, string name, object value)
	{
		Field(target, name).SetValue(target, value);
	}

	public static object Call(object target, string name, params object[] args)
	{
		return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	public static string Line(string screen, string name)
	{
		return screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + ":"));
	}
}
