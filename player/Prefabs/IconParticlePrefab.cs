using UnityEngine;

namespace Player.Prefabs
{
	// Resources "IconParticle": the sparkles on a button that has just come up.
	public static class IconParticlePrefab
	{
		public static GameObject Build()
		{
			return Player.Build.Particle("IconParticle", null).gameObject;
		}
	}
}
