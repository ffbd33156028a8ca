// Stand-in for the Spine runtime's Spine.TrackEntry (written from its callers), see README.
namespace Spine
{
	// An animation set on a track.
	public class TrackEntry
	{
		public readonly int trackIndex;
		public readonly string animationName;
		public readonly bool loop;

		public TrackEntry(int trackIndex, string animationName, bool loop)
		{
			this.trackIndex = trackIndex;
			this.animationName = animationName;
			this.loop = loop;
		}
	}
}
