// Stand-in for the Spine runtime's Spine.Unity.SkeletonExtensions (written from its callers), see README.
using UnityEngine;

namespace Spine.Unity
{
	public static class SkeletonExtensions
	{
		public static Color GetColor(this Skeleton skeleton)
		{
			return new Color(skeleton.r, skeleton.g, skeleton.b, skeleton.a);
		}

		public static void SetColor(this Skeleton skeleton, Color color)
		{
			skeleton.r = color.r;
			skeleton.g = color.g;
			skeleton.b = color.b;
			skeleton.a = color.a;
		}
	}
}
