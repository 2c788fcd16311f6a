// The start: builds the scene, then plays the commands read from standard input, one a line, printing a line of
// state after each. PlayerPrefs go to the file PLAYERPREFS_PATH names.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		GameScene.Build();
		EngineHost.Step();
		Console.WriteLine(Commands.Run("state"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = Commands.Run(line);
			if (output != null) Console.WriteLine(output);
		}
	}
}
