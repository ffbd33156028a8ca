using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// The loading screen between scenes: drops in, loads the scene, and once the new scene's page is ready
// plays its "out" clip, whose event (LoadingDropController.OnMirrorWillDisMiss) dismisses it.
public class Loading : MonoBehaviour
{
	public static Loading current;

	public Animator m_animator;
	public bool isLaunchLoading;
	public float delay;

	private string m_sceneName;

	public static Loading Create(string sceneName, float delay = 0)
	{
		Transform t = Instantiate(Resources.Load<Transform>("Loading"));
		// The loading object survives the scene change it drives. current always points at the
		// newest one.
		DontDestroyOnLoad(t.gameObject);
		Loading loading = t.GetComponent<Loading>();
		loading.m_sceneName = sceneName;
		loading.delay = delay;
		current = loading;
		return loading;
	}

	IEnumerator Start()
	{
		// Launch loading skips the "in" clip.
		if (!isLaunchLoading)
		{
			m_animator.Play("in");
		}

		yield return new WaitForSeconds(delay);

		AsyncOperation op = SceneManager.LoadSceneAsync(m_sceneName);
		// A null operation means the scene could not be loaded, so dismiss at once instead of
		// waiting for a page.
		if (op == null)
		{
			Dismiss();
			yield break;
		}
		yield return op;

		// If the new scene's page never reports ready, the loading screen stays up.
		while (GamePageManager.current == null || !GamePageManager.current.isReady)
		{
			yield return null;
		}
		m_animator.Play("out");
	}

	public void DropWillDismiss()
	{
		Dismiss();
	}

	void Dismiss()
	{
		// Clears current only if it is still this one, so a newer loading created meanwhile stays
		// current.
		if (current == this)
		{
			current = null;
		}
		Destroy(gameObject, 0.5f);
	}
}
