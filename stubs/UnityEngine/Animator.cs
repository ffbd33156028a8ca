// Stand-in for Unity's UnityEngine.Animator: the current state only; the events its clips hold come from the host (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		string m_state = "";

		public string currentState { get { return m_state; } }

		public void Play(string stateName) { Play(stateName, -1, 0); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_state = stateName;
			Host.OnAnimatorPlay(this, stateName);
		}
	}
}
