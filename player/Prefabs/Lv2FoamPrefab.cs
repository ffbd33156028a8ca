using UnityEngine;

namespace Player.Prefabs
{
	// The foam bubble that level 2's FoamTool puts on the hair (its foamPrefab; registered as "Lv2/Foam").
	public static class Lv2FoamPrefab
	{
		public static GameObject Build()
		{
			SpriteRenderer foam = Player.Build.Sprite("Foam", null);
			foam.sprite = Resources.Load<Sprite>("Lv2/foam");
			return foam.gameObject;
		}
	}
}
