using UnityEngine;

namespace Player.Prefabs
{
	// Resources "IconParticle": the sparkle an unlocked item gets for 3 s; the lock scripts only place and destroy it.
	public static class IconParticlePrefab
	{
		public static GameObject Build()
		{
			return Player.Build.Ui("IconParticle", null);
		}
	}
}
