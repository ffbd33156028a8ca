using UnityEngine;

namespace Player.Prefabs
{
	// A level's foam prefab (what FoamTool.foamPrefab holds): one blob of foam, or a water drop, with the given picture.
	public static class FoamPrefab
	{
		public static GameObject Build(string sprite)
		{
			SpriteRenderer foam = Player.Build.Sprite("foam", null);
			foam.sprite = Resources.Load<Sprite>(sprite);
			return foam.gameObject;
		}
	}
}
