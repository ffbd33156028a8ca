// Stand-in for Unity's UnityEngine.SceneManagement.LoadSceneMode (engine stand-in, see README).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}
}
