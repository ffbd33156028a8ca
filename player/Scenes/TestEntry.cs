/*
 * Builds the debug entry scene in code: a camera, one TestEntryManager and a canvas tagged Canvas,
 * whose buttons each pass their own object to the manager's OnClick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	// The debug entry: a button per free-play pick (character 1-4 with subject Hard, Soft, Cotton) and per level.
	public static class TestEntry
	{
		public static void Build()
		{
			Player.Build.Camera();
			TestEntryManager manager = Player.Build.Go("TestEntryManager").AddComponent<TestEntryManager>();

			Canvas canvas = Player.Build.Canvas("Canvas");
			canvas.tag = "Canvas";
			string[] subjects = { "H", "S", "C" };
			for (int s = 0; s < subjects.Length; s++)
			{
				// Rows by subject sit at y 300, 190 and 80, and columns run from x -450 in steps
				// of 120, so C3S lands at (-210, 190).
				for (int c = 1; c <= 4; c++) Pick(manager, canvas.transform, "C" + c + subjects[s], -450 + 120 * (c - 1), 300 - 110 * s);
			}
			// Six levels a row, starting at y -30 and going down by 110, so Lv7 lands at (-450,
			// -140).
			for (int lv = 1; lv <= 18; lv++) Pick(manager, canvas.transform, "Lv" + lv, -450 + 120 * ((lv - 1) % 6), -30 - 110 * ((lv - 1) / 6));
		}

		static void Pick(TestEntryManager manager, Transform canvas, string name, float x, float y)
		{
			Button button = Player.Build.Button(name, canvas, x, y, null);
			button.onClick.AddListener(() => manager.OnClick(button.gameObject));
		}
	}
}
