// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: runs the builder the host registered for the scene (engine stand-in, see README).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.RequestScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Host.RequestScene(sceneName); }
	}
}
