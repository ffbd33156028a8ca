using UnityEngine;

namespace Player.Prefabs
{
	// The water drop the level 4 shower leaves on the legs (the prefab its FoamTool holds), which the towel takes.
	public static class Lv4WaterPrefab
	{
		public static GameObject Build()
		{
			SpriteRenderer drop = Player.Build.Sprite("water", null);
			drop.sprite = Resources.Load<Sprite>("Lv4/water.png");
			return drop.gameObject;
		}
	}
}
