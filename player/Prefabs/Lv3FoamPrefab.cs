using UnityEngine;

namespace Player.Prefabs
{
	// The foam bubble that level 3's FoamTool puts on the body (its foamPrefab; registered as "Lv3/Foam").
	public static class Lv3FoamPrefab
	{
		public static GameObject Build()
		{
			SpriteRenderer foam = Player.Build.Sprite("Foam", null);
			foam.sprite = Resources.Load<Sprite>("Lv3/foam");
			return foam.gameObject;
		}
	}
}
