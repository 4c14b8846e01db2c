// The start: loads scene 0, then reads one command a line and prints the open screen after each.
using System;
using UnityEngine;

int? seed = null;
for (int i = 0; i + 1 < args.Length; i++)
	if (args[i] == "--seed")
		seed = int.Parse(args[i + 1]);

Console.WriteLine(Launcher.Launch(seed));
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
	Console.WriteLine(Launcher.Do(line));
Engine.Quit();
