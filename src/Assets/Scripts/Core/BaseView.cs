/*
 * Loads the view's own listed assets one after another into its sprite and texture dictionaries.
 * It marks isPreloading while this runs, then sets isPreloaded and raises OnPreloaded when done.
 * It also offers coroutines that load an image from the streaming assets folder and put it on a
 * SpriteRenderer or an Image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A scene's view or UI part: preloads its own images, then raises OnPreloaded.
public class BaseView : MonoBehaviour
{
	[Header("Preload")]
	public BasePageManager.Asset[] preLoadTextures;
	public Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
	public Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

	[HideInInspector]
	public bool isPreloaded;
	// the page waits for views still preloading before the loading screen goes
	[HideInInspector]
	public bool isPreloading;

	public event Action OnPreloaded;

	private bool m_preloadWhenShown;

	// a view that starts hidden (Lv5's foot) preloads once it is shown
	public void StartPreLoad()
	{
		// A coroutine can't run on an inactive object, so the start waits for OnEnable.
		if (!gameObject.activeInHierarchy)
		{
			m_preloadWhenShown = true;
			return;
		}
		isPreloading = true;
		StartCoroutine(PreLoad());
	}

	void OnEnable()
	{
		if (m_preloadWhenShown)
		{
			m_preloadWhenShown = false;
			StartPreLoad();
		}
	}

	IEnumerator PreLoad()
	{
		foreach (BasePageManager.Asset asset in preLoadTextures)
		{
			yield return StartCoroutine(BasePageManager.LoadAsset(asset, loadedSprite, loadedTexture2D));
		}
		isPreloading = false;
		isPreloaded = true;
		if (OnPreloaded != null)
		{
			OnPreloaded();
		}
	}

	public IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, Action<Texture2D> callBack = null)
	{
		return LoadAndReplace(url, tex => {
			// The target may have been destroyed while the download was running.
			if (sr)
			{
				// Pivot at the centre and 100 pixels per unit: a 200 by 100 image spans 2 by 1
				// world units.
				sr.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100, 0, SpriteMeshType.FullRect);
			}
		}, callBack);
	}

	public IEnumerator LoadSpriteAndReplace(string url, Image sr, Action<Texture2D> callBack = null)
	{
		return LoadAndReplace(url, tex => {
			if (sr)
			{
				sr.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100, 0, SpriteMeshType.FullRect);
				sr.SetNativeSize();
			}
		}, callBack);
	}

	IEnumerator LoadAndReplace(string url, Action<Texture2D> replace, Action<Texture2D> callBack)
	{
		WWW www = new WWW(ResManager.streamingAssetPath + url);
		yield return www;
		// If the load fails, tex stays null, nothing is replaced, and the callback still runs,
		// with null.
		Texture2D tex = null;
		if (string.IsNullOrEmpty(www.error))
		{
			tex = www.textureNonReadable;
			tex.wrapMode = TextureWrapMode.Clamp;
			tex.name = url;
			replace(tex);
		}
		if (callBack != null)
		{
			callBack(tex);
		}
		www.Dispose();
	}
}
