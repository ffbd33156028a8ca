using UnityEngine;

namespace Player.Prefabs
{
	// Resources "BlockLayer2": a top overlay that takes every touch while it is up.
	public static class BlockLayer2Prefab
	{
		public static GameObject Build()
		{
			Canvas canvas = Player.Build.Canvas("BlockLayer2", 1000);
			canvas.gameObject.AddComponent<BlockLayer>();
			Player.Build.Blocker("block", canvas.transform);
			return canvas.gameObject;
		}
	}
}
