// Stand-in for the Spine runtime's Spine.Skeleton (written from its callers), see README.
namespace Spine
{
	// State only: the colour the whole skeleton is tinted with.
	public class Skeleton
	{
		public float r = 1;
		public float g = 1;
		public float b = 1;
		public float a = 1;
	}
}
