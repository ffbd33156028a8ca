// Stand-in for Unity's UnityEngine.WaitForSeconds, in the host's simulated time (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
