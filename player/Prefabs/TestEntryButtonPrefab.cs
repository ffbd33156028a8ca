using UnityEngine;
using UnityEngine.UI;

namespace Player.Prefabs
{
	// Resources "TestEntryButton": the debug button that opens the TestEntry scene.
	public static class TestEntryButtonPrefab
	{
		public static GameObject Build()
		{
			Image image = Player.Build.Image("TestEntryButton", null, 200, 200);
			image.tag = "TestEntryButton";
			TestEntryButton entry = image.gameObject.AddComponent<TestEntryButton>();
			image.gameObject.AddComponent<Button>().onClick.AddListener(entry.OnClickButton);
			return image.gameObject;
		}
	}
}
