// Stand-in for Unity's UnityEngine.SceneManagement.Scene (engine stand-in, see README).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_name;

		internal Scene(string name) { m_name = name; }

		public string name { get { return m_name; } }
	}
}
