using System;
using UnityEngine;

namespace Player
{
	// The start: does Unity's part. Loads the first scene, runs frames, and plays typed commands.
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Register();
			Host.OpenScene(Game.FirstScene);
			Host.Step();
			Commands commands = new Commands();
			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				Host.Print("> " + line.Trim());
				if (!commands.Run(line)) break;
			}
			return 0;
		}
	}
}
