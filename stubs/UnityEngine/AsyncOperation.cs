// Stand-in for Unity's UnityEngine.AsyncOperation (engine stand-in, see README).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_isDone ? 1 : 0; } }
		public bool allowSceneActivation = true;
	}
}
