/*
 * Loads the level given as the first argument, or 0 if there is none, then runs each typed command
 * until input ends or the game quits.
 */
using System;
using UnityEngine;

public static class Program {

	public static void Main(string[] args) {
		Scenes.Register();
		Application.LoadLevelAsync(args.Length > 0 ? int.Parse(args[0]) : 0);
		EnginePlayer.Frame();
		string line;
		while(!EnginePlayer.quit && (line = Console.ReadLine()) != null) {
			string answer = Commands.Run(line);
			if(answer != null) Console.WriteLine(answer);
		}
	}
}
