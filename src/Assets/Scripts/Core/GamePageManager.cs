/*
 * Start runs in order: it claims current and the unlock events, loads the page's assets one by
 * one, and calls Init. It then waits for every active BaseView to finish its preload, sets
 * isReady, and waits for Loading.current to clear. OnDestroy removes the listeners and empties the
 * caches.
 */
using System.Collections;
using UnityEngine;

// The scene's page: preloads its images into the shared caches, starts the scene (Init), and once the loading
// screen is gone runs OnLoadingRemoved.
public class GamePageManager : BasePageManager
{
	public static GamePageManager current;

	[Header("Preload")]
	public Asset[] preLoadTextures;
	public ParticleSystem togetherParticle;

	[HideInInspector]
	public bool isReady;

	protected virtual IEnumerator Start()
	{
		current = this;
		Messenger.AddListener("event_unlock_content", OnUnlockContents);
		Messenger.AddListener("event_unlock_level", OnUnlockLevels);

		foreach (Asset asset in preLoadTextures)
		{
			yield return StartCoroutine(LoadAsset(asset, loadedSprite, loadedTexture2D));
		}

		Init();

		// Views started by Init are polled every frame; a hidden view whose preload has not
		// started yet does not hold this up.
		while (System.Array.Exists(FindObjectsOfType<BaseView>(), view => view.isPreloading))
		{
			yield return null;
		}
		isReady = true;

		while (Loading.current != null)
		{
			yield return null;
		}
		OnLoadingRemoved();
	}

	protected virtual void Init()
	{
	}

	protected virtual void OnLoadingRemoved()
	{
	}

	protected virtual void OnUnlockContents()
	{
	}

	protected virtual void OnUnlockLevels()
	{
	}

	protected virtual void OnDestroy()
	{
		if (current == this)
		{
			current = null;
		}
		Messenger.RemoveListener("event_unlock_content", OnUnlockContents);
		Messenger.RemoveListener("event_unlock_level", OnUnlockLevels);
		loadedSprite.Clear();
		loadedTexture2D.Clear();
	}
}
