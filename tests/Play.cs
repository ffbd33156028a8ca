using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// A fresh run of the game, as the player starts it, with its saved settings in a file of its own.
	public static class Play
	{
		/// <summary>
		/// a prefs file per process, so test runs in separate processes share no settings; within
		/// one, tests run one at a time
		/// </summary>
		static readonly string s_prefs = Path.Combine(Path.GetTempPath(), "unicorn-tests-" + System.Environment.ProcessId, "prefs");

		public static void Start(string scene = Player.Game.FirstScene)
		{
			PlayerPrefs.FilePath = s_prefs;
			// cleared and saved so the file on disk is empty before the run reads it
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			Restart(scene);
		}

		// a new run of the player that keeps what the last one saved
		public static void Restart(string scene = Player.Game.FirstScene)
		{
			Host.Reset();
			Host.Output = null;
			PlayerPrefs.FilePath = s_prefs;
			// a fixed seed, so random choices repeat between runs
			Random.InitState(1);
			Player.Game.Register();
			Host.OpenScene(scene);
			// one step, so the scene's first frame has run before the test acts
			Host.Step();
		}

		// a level opened after level 2 saved these choices (levels 6 and 7 dress the model with them)
		public static void StartAfterLevelTwo(string scene, int hair, int headwear, int braid)
		{
			// saved while the map runs, then the player restarted so the level reads them as saved
			// by an earlier run
			Start("Map");
			DatabaseKit.SaveIndex("HAIR_INDEX", hair);
			DatabaseKit.SaveIndex("HEADWEAR_INDEX", headwear);
			DatabaseKit.SaveIndex("BRAID_INDEX", braid);
			Restart(scene);
		}

		// the home screen after its intro
		public static void Home()
		{
			Start();
			Host.Run(10);
		}

		public static void Tap(string path)
		{
			Host.Tap(Find(path));
		}

		public static GameObject Find(string path)
		{
			GameObject go = Host.Find(path);
			Assert.True(go != null, "no object at " + path);
			return go;
		}

		public static bool Heard(string clip)
		{
			return Host.Lines.Exists(l => l.StartsWith("[audio] " + clip));
		}
	}
}
