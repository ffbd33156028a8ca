// Stand-in for the Spine runtime's Spine.AnimationState (written from its callers), see README.
using System.Collections.Generic;

namespace Spine
{
	// State only: the animation set on each track.
	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> m_tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(trackIndex, animationName, loop);
			m_tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return m_tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}
	}
}
