using UnityEngine;

namespace Player.Prefabs
{
	// The foam the level 4 foam tool puts on the legs (the prefab its FoamTool holds).
	public static class Lv4FoamPrefab
	{
		public static GameObject Build()
		{
			SpriteRenderer foam = Player.Build.Sprite("foam", null);
			foam.sprite = Resources.Load<Sprite>("Lv4/foam.png");
			return foam.gameObject;
		}
	}
}
