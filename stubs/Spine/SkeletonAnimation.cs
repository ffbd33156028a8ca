// Stand-in for the Spine runtime's Spine.Unity.SkeletonAnimation (written from its callers), see README.
namespace Spine.Unity
{
	// A skeleton with animations; `state` remembers what each track plays.
	public class SkeletonAnimation : SkeletonRenderer
	{
		AnimationState m_state;

		public AnimationState state
		{
			get
			{
				if (m_state == null) m_state = new AnimationState();
				return m_state;
			}
		}
	}
}
