/*
 * Splits one typed line into words on spaces and tabs, runs the command named by the first word
 * through Host, Show or the Find and Drag helpers below, and prints bad input as an error line
 * with the usage list. Find and Drag both report a missing object as an ArgumentException, so it
 * lands in the same catch as a parse failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player
{
	// The player's typed commands: wait, tap, drag, key, show, scene, quit.
	public class Commands
	{
		// Runs one command line; false when the player should stop.
		public bool Run(string line)
		{
			// RemoveEmptyEntries turns "  tap   a/b " into two words. An empty line gives no
			// words, so words[0] throws IndexOutOfRangeException, which the catch prints as an
			// error.
			string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words[0])
				{
					case "wait":
						// InvariantCulture makes "0.5" parse the same on a machine whose culture
						// writes decimals with a comma.
						Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
						break;
					case "tap":
						Host.Tap(Find(words[1]));
						break;
					case "drag":
						Drag(words);
						break;
					case "key":
						// The true argument ignores case, so "key space" and "key Space" give the
						// same KeyCode. An unknown name throws ArgumentException.
						Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						break;
					case "show":
						Show.Print(words.Length > 1 ? Find(words[1]) : null);
						break;
					case "scene":
						Host.OpenScene(words[1]);
						Host.Step();
						break;
					case "quit":
						return false;
					default:
						throw new FormatException("unknown command " + words[0]);
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
			{
				// Only these four exception types become a printed error; any other exception
				// thrown by Host leaves Run.
				Host.Print("error: " + e.Message + " (commands: wait S | tap PATH | drag PATH TO... | drag PATH over AREA | key NAME | show [PATH] | scene NAME | quit)");
			}
			// Every command except quit, including one that failed, returns the negation of
			// Host.QuitRequested.
			return !Host.QuitRequested;
		}

		static GameObject Find(string path)
		{
			GameObject go = Host.Find(path);
			if (go == null) throw new ArgumentException("no object at " + path);
			return go;
		}

		/// <summary>
		/// Takes two forms: "drag PATH over AREA" with exactly four words, or "drag PATH" followed
		/// by points. Each point is "x,y" or an object path whose centre is used. For example,
		/// "drag comb 1.5,2 bowl" gives (1.5, 2, 0) and then Host.Centre of bowl.
		/// </summary>
		static void Drag(string[] words)
		{
			GameObject tool = Find(words[1]);
			// Five words such as "drag t over a b" skip this branch and treat "over" as a path in
			// the loop below.
			if (words.Length == 4 && words[2] == "over")
			{
				Host.DragOver(tool, Find(words[3]));
				return;
			}
			if (words.Length < 3) throw new FormatException("drag needs a target");
			List<Vector3> points = new List<Vector3>();
			for (int i = 2; i < words.Length; i++)
			{
				string[] xy = words[i].Split(',');
				if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
					&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
				{
					points.Add(new Vector3(x, y, 0));
				}
				else
				{
					// A word that is not two comma-separated numbers is taken as a path, and Find
					// throws if no object is there.
					points.Add(Host.Centre(Find(words[i])));
				}
			}
			Host.Drag(tool, points);
		}
	}
}
