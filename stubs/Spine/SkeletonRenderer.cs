// Stand-in for the Spine runtime's Spine.Unity.SkeletonRenderer (written from its callers), see README.
using UnityEngine;

namespace Spine.Unity
{
	// Draws a skeleton; drawing is state only.
	public class SkeletonRenderer : MonoBehaviour
	{
		Skeleton m_skeleton;

		public Skeleton skeleton
		{
			get
			{
				if (m_skeleton == null) m_skeleton = new Skeleton();
				return m_skeleton;
			}
		}
	}
}
