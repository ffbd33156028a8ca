/*
 * Base behaviour for animated popups: on Start it hides the panel off-screen or at zero scale,
 * fades in a mask, waits for an optional view to finish preloading, then loads the listed textures
 * and sprites into two dictionaries keyed by path. When every load coroutine has counted itself
 * done, PreLoadComplete calls OnStart so subclasses can read those dictionaries, plays the entry
 * animation, turns raycasts back on for animDisables and calls OnShow. Close plays the reverse
 * animation under a BlockLayer and destroys the object, and OnDestroy frees the loaded assets.
 * Show and ShowPopupCanvas instantiate a popup prefab from Resources.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BasePopUp : MonoBehaviour
{
    [Header("预加载的资源")]
    public BaseView checkViewLoaded;
    /// <summary>
    /// Assets loaded by StartPreLoad; a Resources entry is skipped when its path is already in the
    /// matching dictionary.
    /// </summary>
    public BasePageManager.Asset[] preLoadTextures;
    /// <summary>
    /// Counts finished LoadAsset coroutines; the one that brings it level with m_loadTotal starts
    /// PreLoadComplete.
    /// </summary>
    private int m_loadIndex = 0;
    private int m_loadTotal = 0;
    /// <summary>
    /// Keyed by asset path; a sprite sheet adds one entry per sprite under path + "/" + sprite
    /// name.
    /// </summary>
    public Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    /// <summary>
    /// Keyed by asset path; for a sprite sheet the entry holds the texture of its first sprite.
    /// </summary>
    public Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

    public Graphic mask;
    public RectTransform container;
    /// <summary>
    /// These graphics have raycastTarget off from Start until the entry animation ends, so they
    /// take no clicks while the panel is moving.
    /// </summary>
    public Graphic[] animDisables;

    public UnityEngine.Events.UnityEvent onStartEvent;
    public UnityEngine.Events.UnityEvent onShowEvent;
    public UnityEngine.Events.UnityEvent onCloseEvent;
    public UnityEngine.Events.UnityEvent onWillCloseEvent;

    public enum AnimType
    {
        TopToCenter,
        Scale,
        Slide
    }

    [HideInInspector]
    public Transform scaleCenter;
    public AnimType animType = AnimType.Scale;
    /// <summary>
    /// Resting position and scale, captured in Start before the panel is moved away; the Scale
    /// animation returns to them.
    /// </summary>
    private Vector3 m_ContainerPos;
    private Vector3 m_ContainerScale;

    protected virtual IEnumerator Start()
    {
        // Must be read before the container is moved or zero-scaled below, or the entry animation
        // would return to the hidden pose.
        m_ContainerPos = container.position;
        m_ContainerScale = container.localScale;

        foreach (Graphic item in animDisables)
        {
            if (item != null)
                item.raycastTarget = false;
        }

        // The mask starts fully transparent and fades to opaque over 0.2 s before any loading
        // begins.
        mask.color = new Color(1, 1, 1, 0);
        if (animType == AnimType.TopToCenter)
        {
            // Parks the panel 1200 units above its anchor; the entry tween brings Y back to 0, so
            // the layout expects a resting anchoredPosition of 0.
            container.anchoredPosition = new Vector2(container.anchoredPosition.x, 1200);
        }
        else if (animType == AnimType.Scale)
        {
            container.localScale = Vector3.zero;
        }
        else
        {
            // Slide enters from 1200 units to the right and, in _Close, leaves to -1200 on the
            // left.
            container.anchoredPosition = new Vector2(1200, container.anchoredPosition.y);
        }
        yield return mask.DOFade(1, 0.2f).WaitForCompletion();

        if (animType == AnimType.TopToCenter)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else if (animType == AnimType.Scale)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Preloading starts only after the given view reports isPreloaded, checked once per frame.
        if (checkViewLoaded)
        {
            while (!checkViewLoaded.isPreloaded)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        StartPreLoad();

        // Subclasses react to these events through the virtual handlers below; OnDestroy removes
        // both listeners.
        Messenger.AddListener("event_unlock_content", OnUnlockContents);
        Messenger.AddListener("event_unlock_level", OnUnlockLevels);
    }

    protected virtual void OnUnlockContents()
    {

    }

    protected virtual void OnUnlockLevels()
    {

    }

    /// <summary>
    /// Calls Unlock(false) on every ToolIconButton under icons, inactive children included; a null
    /// transform does nothing.
    /// </summary>
    protected void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            ToolIconButton[] list = icons.GetComponentsInChildren<ToolIconButton>(true);

            foreach (ToolIconButton item in list)
            {
                item.Unlock(false);
            }
        }
    }


    /// <summary>
    /// Starts one LoadAsset coroutine per entry, all running at the same time; with no entries
    /// PreLoadComplete starts at once. Example: three assets set m_loadTotal to 3, and whichever
    /// coroutine finishes third triggers completion.
    /// </summary>
    public virtual void StartPreLoad()
    {
        if (preLoadTextures != null && preLoadTextures.Length > 0)
        {
            m_loadTotal = preLoadTextures.Length;
            foreach (BasePageManager.Asset asset in preLoadTextures)
            {
                StartCoroutine(LoadAsset(asset));
            }
        }
        else
        {
            StartCoroutine(PreLoadComplete());
        }
    }

    /// <summary>
    /// Loads one asset either from Resources or from ResManager.streamingAssetPath and stores it by
    /// path. m_loadIndex is bumped even when a load fails, so completion still fires.
    /// </summary>
    private IEnumerator LoadAsset(BasePageManager.Asset asset)
    {
        if (asset.folder == BasePageManager.AssetPath.Resources)
        {
            switch (asset.type)
            {
                case BasePageManager.AssetType.Texture2D:
                    if (!loadedTexture2D.ContainsKey(asset.path))
                    {
                        ResourceRequest rr = Resources.LoadAsync<Texture2D>(asset.path);
                        yield return rr;
                        if (rr.isDone)
                        {
                            loadedTexture2D[asset.path] = rr.asset as Texture2D;
                        }
                    }
                    break;
                case BasePageManager.AssetType.Sprite:
                    if (!loadedSprite.ContainsKey(asset.path))
                    {
                        ResourceRequest rr = Resources.LoadAsync<Sprite>(asset.path);
                        yield return rr;
                        if (rr.isDone)
                        {
                            loadedSprite[asset.path] = rr.asset as Sprite;
                        }
                    }
                    break;
                case BasePageManager.AssetType.Sprites:
                    // A sprite sheet counts as loaded when its path is in loadedTexture2D, the
                    // dictionary that receives its first sprite's texture.
                    if (!loadedTexture2D.ContainsKey(asset.path))
                    {
                        // LoadAll is synchronous; a sprite named a in sheet S is stored under
                        // "S/a".
                        Sprite[] sprites = Resources.LoadAll<Sprite>(asset.path);
                        for (int i = 0; i < sprites.Length; i++)
                        {
                            loadedSprite[asset.path + "/" + sprites[i].name] = sprites[i];
                        }

                        if (sprites.Length > 0)
                        {
                            loadedTexture2D[asset.path] = sprites[0].texture;
                        }
                    }
                    break;
            }           

            m_loadIndex++;
        }
        else
        {
            // Outside Resources, a cached Texture2D or Sprite path skips the download; any other
            // asset type downloads every time.
            bool check = true;
            if (asset.type == BasePageManager.AssetType.Texture2D)
            {
                if (loadedTexture2D.ContainsKey(asset.path))
                {
                    check = false;
                }
            }
            else if (asset.type == BasePageManager.AssetType.Sprite)
            {
                if (loadedSprite.ContainsKey(asset.path))
                {
                    check = false;
                }
            }

            if (check)
            {
                WWW www = new WWW(ResManager.streamingAssetPath + asset.path);

                yield return www;

                // Only an error-free download is stored; otherwise the error is printed and
                // nothing is cached for this path.
                if (www.error == null || www.error.Length == 0)
                {
                    switch (asset.type)
                    {
                        case BasePageManager.AssetType.Texture2D:
                        case BasePageManager.AssetType.Sprite:

                            Texture2D tex = null;

                            if (asset.readable)
                            {
                                tex = www.texture;
                            }
                            else
                            {
                                tex = www.textureNonReadable;
                            }
                            tex.wrapMode = asset.warpMode == BasePageManager.WarpMode.Repeat ? TextureWrapMode.Repeat : TextureWrapMode.Clamp;
                            tex.filterMode = FilterMode.Bilinear;
                            // A Sprite asset also caches its texture under the same path, so
                            // OnDestroy frees both.
                            loadedTexture2D[asset.path] = tex;

                            if (asset.type == BasePageManager.AssetType.Sprite)
                            {
                                // The sprite covers the whole texture at 100 pixels per unit, with
                                // the asset's pivot and mesh type.
                                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), asset.pivot, 100, 0, asset.meshType);
                                loadedSprite[asset.path] = sp;

                            }
                            break;
                    }
                }
                else
                {
                    print(www.error);
                }

                www.Dispose();

            }

            m_loadIndex++;

        }
        // Whichever coroutine finishes last sees m_loadIndex equal to m_loadTotal and starts
        // PreLoadComplete after a 0.1 s pause.
        if (m_loadIndex == m_loadTotal)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(PreLoadComplete());
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }

    }

    /// <summary>
    /// Calls OnStart first so subclasses can assign preloaded sprites before the panel appears,
    /// then plays the entry animation, turns raycasts back on and calls OnShow.
    /// </summary>
    public virtual IEnumerator PreLoadComplete()
    {
        OnStart();


        yield return new WaitForSeconds(0.05f);

        AudioManager.Instance.PlaySoundEffect("sound/pop_up_open2");

        if (animType == AnimType.TopToCenter)
        {
            yield return container.DOAnchorPosY(0, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        }
        else if (animType == AnimType.Scale)
        {
            if (scaleCenter)
            {
                // Starts the panel at scaleCenter and moves it back to the captured position while
                // it scales from zero to the captured X scale over 0.8 s; only the scale tween is
                // awaited.
                container.position = scaleCenter.position;

                container.DOMove(m_ContainerPos, 0.8f).SetEase(Ease.OutQuart);
            }

            yield return container.DOScale(m_ContainerScale.x, 0.8f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        else
        {
            yield return container.DOAnchorPosX(0, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        }

        foreach (Graphic item in animDisables)
        {
            if (item != null)
                item.raycastTarget = true;
        }

        OnShow();

    }


    /// <summary>
    /// Downloads url from streaming assets and puts it on the renderer as a centred, full-rect
    /// sprite. An old unpacked sprite is destroyed together with its texture first; any other
    /// sprite is only cleared. The callback gets the texture, or null on a download error.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, System.Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(ResManager.streamingAssetPath + url);


        yield return www;

        if (www.isDone)
        {

            if (sr)
            {
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {

                    UnityEngine.Object.DestroyImmediate(sr.sprite.texture, false);
                    UnityEngine.Object.DestroyImmediate(sr.sprite, false);
                }
                else
                {
                    sr.sprite = null;
                }
            }

            if (www.error == null || www.error.Length == 0)
            {
                Texture2D tex = www.textureNonReadable;
                tex.wrapMode = TextureWrapMode.Clamp;
                if (sr)
                {
                    sr.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100, 0, SpriteMeshType.FullRect);
                }
                tex.name = url;

                if (callBack != null)
                {
                    callBack(tex);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(null);
                }
            }
        }

        www.Dispose();

    }

    /// <summary>
    /// Same as the SpriteRenderer overload, but the Image is also resized to the texture's native
    /// size.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, Image sr, System.Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(ResManager.streamingAssetPath + url);

        yield return www;

        if (www.isDone)
        {

            if (sr)
            {
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {

                    UnityEngine.Object.DestroyImmediate(sr.sprite.texture, false);
                    UnityEngine.Object.DestroyImmediate(sr.sprite, false);
                }
                else
                {
                    sr.sprite = null;
                }
            }

            if (www.error == null || www.error.Length == 0)
            {
                Texture2D tex = www.textureNonReadable;
                tex.wrapMode = TextureWrapMode.Clamp;
                if (sr)
                {
                    sr.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100, 0, SpriteMeshType.FullRect);
                    sr.SetNativeSize();
                }
                tex.name = url;

                if (callBack != null)
                {
                    callBack(tex);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(null);
                }
            }
        }

        www.Dispose();

    }


    /// <summary>
    /// Same flow for a RawImage: any previous texture is destroyed and the new one is assigned
    /// directly, with no sprite created.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, RawImage sr, System.Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(ResManager.streamingAssetPath + url);

        yield return www;

        if (www.isDone)
        {
            if (sr)
            {
                if (sr.texture)
                {
                    UnityEngine.Object.DestroyImmediate(sr.texture, false);
                }
            }

            if (www.error == null || www.error.Length == 0)
            {
                Texture2D tex = www.textureNonReadable;
                tex.wrapMode = TextureWrapMode.Clamp;
                if (sr)
                {
                    sr.texture = tex;
                }

                tex.name = url;

                if (callBack != null)
                {
                    callBack(tex);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(null);
                }
            }
        }

        www.Dispose();

    }


    /// <summary>
    /// Downloads a clamped, non-readable texture and hands it to the callback (null on error)
    /// without touching any component.
    /// </summary>
    protected IEnumerator LoadTexture(string url, System.Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(ResManager.streamingAssetPath + url);

        yield return www;

        if (www.isDone)
        {
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D tex = www.textureNonReadable;
                tex.wrapMode = TextureWrapMode.Clamp;

                tex.name = url;

                if (callBack != null)
                {
                    callBack(tex);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(null);
                }
            }
        }

        www.Dispose();

    }

    protected virtual void OnStart()
    {
        onStartEvent.Invoke();


    }

    protected virtual void OnShow()
    {
        onShowEvent.Invoke();


    }

    public virtual void Close()
    {
        StartCoroutine(_Close());
    }

    /// <summary>
    /// A BlockLayer stops input for the whole close. After a 0.5 s wait the exit tween plays and
    /// the mask fades out over 0.35 s, then the block is popped, OnClose runs and the popup is
    /// destroyed.
    /// </summary>
    private IEnumerator _Close()
    {
        if (onWillCloseEvent != null)
        {
            onWillCloseEvent.Invoke();
        }

        BlockLayer.Show();

        yield return new WaitForSeconds(0.5f);

        AudioManager.Instance.PlaySoundEffect("sound/pop_up_close2");

        if (animType == AnimType.TopToCenter)
        {
            yield return container.DOAnchorPosY(1200, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
        }
        else if (animType == AnimType.Scale)
        {

            if (scaleCenter)
            {
                // Shrinks toward scaleCenter when it is set, mirroring the Scale entry.
                container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
            }

            yield return container.DOScale(0, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        else
        {
            yield return container.DOAnchorPosX(-1200, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
        }

        yield return mask.DOFade(0, 0.35f).WaitForCompletion();

        // Remove pops the most recently shown BlockLayer, which is the one shown above unless
        // another was added meanwhile.
        BlockLayer.Remove();

        OnClose();

        Destroy(gameObject);
    }


    protected virtual void OnClose()
    {
        onCloseEvent.Invoke();

    }


    protected virtual void OnDestroy()
    {

        // A sprite is destroyed only when its rect spans its whole texture, so sheet slices from
        // LoadAll are left alone; every cached texture is destroyed.
        foreach (Sprite value in loadedSprite.Values)
        {
            if (value != null)
            {
                if (value.textureRect.width == value.texture.width && value.textureRect.height == value.texture.height)
                {
                    UnityEngine.Object.DestroyImmediate(value);
                }
            }
        }
        foreach (Texture2D value in loadedTexture2D.Values)
        {
            if (value != null)
            {
                Texture2D.DestroyImmediate(value);
            }
        }

        loadedSprite.Clear();
        loadedTexture2D.Clear();

        Messenger.RemoveListener("event_unlock_content", OnUnlockContents);

        Messenger.RemoveListener("event_unlock_level", OnUnlockLevels);

    }


    /// <summary>
    /// Instantiates a prefab from Resources under the object tagged Canvas, resets its local scale
    /// and position, passes scaleCenter on, and returns component T of the root.
    /// </summary>
    public static T Show<T>(string name, Transform scaleCenter = null)
    {
        Transform t = Instantiate(Resources.Load<Transform>(name));
        GameObject go = GameObject.FindGameObjectWithTag("Canvas");
        t.SetParent(go.transform);
        t.transform.localScale = Vector3.one;
        t.transform.localPosition = Vector3.zero;
        BasePopUp view = t.GetComponent<BasePopUp>();
        if (view)
        {
            view.scaleCenter = scaleCenter;
        }
        return t.GetComponent<T>();
    }

    // a popup game that brings its own canvas: not put under the scene's canvas
    public static T ShowPopupCanvas<T>(string name, Transform scaleCenter)
    {
        Transform t = Instantiate(Resources.Load<Transform>(name));
        BasePopUp view = t.GetComponent<BasePopUp>();
        if (view)
        {
            view.scaleCenter = scaleCenter;
        }
        return t.GetComponent<T>();
    }

}
