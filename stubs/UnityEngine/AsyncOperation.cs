// Stand-in for Unity's UnityEngine.AsyncOperation (engine stand-in, see README).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		public bool isDone { get { return m_isDone; } }
	}
}
