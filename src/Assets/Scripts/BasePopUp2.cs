/*
 * A base popup that runs an opening animation, loads a list of assets into dictionaries keyed by
 * path, and frees them when it is destroyed. Start hides the container and turns off raycasts on
 * animDisables, waits briefly and for checkViewLoaded, then StartPreLoad starts one LoadAsset
 * coroutine per asset. When the shared counter m_loadIndex reaches m_loadTotal, PreLoadComplete
 * runs OnStart, plays the opening tween, turns raycasts back on and runs OnShow. Close plays the
 * reverse tween, runs OnClose and destroys the object, and OnDestroy then destroys the loaded
 * assets and removes the Messenger listeners that Start added.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class BasePopUp2 : MonoBehaviour
{
    /// <summary>
    /// When set, Start polls this view's isPreloaded once per frame and holds off preloading until
    /// it is true.
    /// </summary>
    [HeaderAttribute("预加载的资源")]
    public BaseView checkViewLoaded;
    /// <summary>
    /// Each entry gets its own concurrent LoadAsset coroutine; a null or empty array goes straight
    /// to PreLoadComplete.
    /// </summary>
    public BasePageManager.Asset[] preLoadTextures;
    /// <summary>
    /// Counts finished LoadAsset runs across all concurrent coroutines; loading counts as complete
    /// when it equals m_loadTotal.
    /// </summary>
    int m_loadIndex;
    int m_loadTotal;
    /// <summary>
    /// Keyed by asset path, or by path + "/" + sprite name for Sprites sheets; OnDestroy destroys
    /// what both dictionaries hold.
    /// </summary>
    public Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();
    public Graphic mask;
    public RectTransform container;
    /// <summary>
    /// These graphics ignore raycasts while the opening animation plays and take them again once it
    /// ends.
    /// </summary>
    public Graphic[] animDisables;
    public enum AnimType
    {
        TopToCenter,
        Scale,
        Slide
    }

    public AnimType animType = AnimType.Scale;
    public UnityEvent onStartEvent;
    public UnityEvent onShowEvent;
    public UnityEvent onCloseEvent;
    public UnityEvent onWillCloseEvent;
    /// <summary>
    /// Set by Show; when present, the Scale animation moves the container out from this point on
    /// open and back to it on close.
    /// </summary>
    [HideInInspector]
    public Transform scaleCenter;
    /// <summary>
    /// World position captured in Start before the container is moved, used as the DOMove target on
    /// open.
    /// </summary>
    private Vector3 m_ContainerPos;

    protected virtual IEnumerator Start()
    {
        m_ContainerPos = container.position;
        foreach (var i in animDisables)
        {
            if (i != null) i.raycastTarget = false;
        }
        // Places the container off screen (anchored y 1200 or x 1200) or at zero scale;
        // PreLoadComplete tweens it back to anchored 0 or scale 1.
        if (animType == AnimType.TopToCenter)
        {
            container.anchoredPosition = new Vector2(container.anchoredPosition.x, 1200);
        }
        else if (animType == AnimType.Scale)
        {
            container.localScale = Vector3.zero;
        }
        else if (animType == AnimType.Slide)
        {
            container.anchoredPosition = new Vector2(1200, container.anchoredPosition.y);
        }
        // Every listed type waits the same 0.1 s.
        if (animType == AnimType.TopToCenter)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else if (animType == AnimType.Scale)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else if (animType == AnimType.Slide)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Unity's object bool test: a null or destroyed view skips the wait.
        if (checkViewLoaded)
        {
            while (!checkViewLoaded.isPreloaded)
                yield return new WaitForEndOfFrame();
        }
        // Listeners are added only after preloading starts, and OnDestroy removes the same two.
        StartPreLoad();
        //解锁内容监听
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
    /// Passing true includes inactive children, so hidden icons are unlocked too; a null transform
    /// does nothing.
    /// </summary>
    protected void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            var items = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (var i in items)
                i.Unlock(false);
        }
    }
    public virtual void StartPreLoad()
    {
        if (preLoadTextures != null && preLoadTextures.Length > 0)
        {
            m_loadTotal = preLoadTextures.Length;
            foreach (var i in preLoadTextures)
            {
                StartCoroutine(LoadAsset(i));
            }
        }
        else
        {
            StartCoroutine(PreLoadComplete());
        }
    }
    /// <summary>
    /// Loads one asset from Resources or from the streaming path, skipping paths already cached,
    /// but every run still increments m_loadIndex so the count can reach the total. Example: three
    /// assets give m_loadTotal 3; the coroutine that finishes third sees 3 == 3 and, after 0.1 s,
    /// starts PreLoadComplete, while the earlier two wait one frame and end.
    /// </summary>
    IEnumerator LoadAsset(BasePageManager.Asset asset)
    {
        if (asset.folder == BasePageManager.AssetPath.Resources)
        {
            switch (asset.type)
            {
                case BasePageManager.AssetType.Sprite:
                    {
                        if (!loadedSprite.ContainsKey(asset.path))
                        {
                            var rr = Resources.LoadAsync<Sprite>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                loadedSprite[asset.path] = rr.asset as Sprite;
                            }
                        }
                    }
                    break;
                case BasePageManager.AssetType.Texture2D:
                    {
                        if (!loadedTexture2D.ContainsKey(asset.path))
                        {
                            var rr = Resources.LoadAsync<Texture2D>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                loadedTexture2D[asset.path] = rr.asset as Texture2D;
                            }
                        }
                    }
                    break;
                // LoadAll is synchronous; the first sprite's texture is stored under the sheet
                // path, and that entry is what the containsKey check tests to skip the sheet
                // later.
                case BasePageManager.AssetType.Sprites:
                    {
                        if (!loadedTexture2D.ContainsKey(asset.path))
                        {
                            var items = Resources.LoadAll<Sprite>(asset.path);
                            for (int i = 0; i < items.Length; i++)
                            {
                                loadedSprite[asset.path + "/" + items[i].name] = items[i];
                            }
                            if (items.Length > 0)
                                loadedTexture2D[asset.path] = items[0].texture;
                        }
                    }
                    break;
            }
            m_loadIndex++;
        }
        else
        {
            // Stays true unless the same path is already cached for the same type, so only then is
            // the download skipped.
            var check = true;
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
                var www = new WWW(ResManager.streamingAssetPath + asset.path);
                yield return www;
                // A null or empty error string counts as success.
                if (www.error == null || www.error.Length == 0)
                {
                    switch (asset.type)
                    {
                        case BasePageManager.AssetType.Sprite:
                        case BasePageManager.AssetType.Texture2D:
                            {
                                Texture2D t2D = null;
                                if (asset.readable)
                                    t2D = www.texture;
                                else
                                    t2D = www.textureNonReadable;
                                t2D.wrapMode = asset.warpMode == BasePageManager.WarpMode.Clamp ? TextureWrapMode.Clamp : TextureWrapMode.Repeat;
                                t2D.filterMode = FilterMode.Bilinear;
                                loadedTexture2D[asset.path] = t2D;
                                if (asset.type == BasePageManager.AssetType.Sprite)
                                {
                                    // Builds a sprite over the whole texture at 100 pixels per
                                    // unit with no extrusion; the texture and the sprite are both
                                    // cached under the same path.
                                    var sprite = Sprite.Create(t2D, new Rect(0, 0, t2D.width, t2D.height), asset.pivot, 100, 0, asset.meshType);
                                    loadedSprite[asset.path] = sprite;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    print(www.error);
                }
                // Disposed on success and on error alike.
                www.Dispose();
            }
            m_loadIndex++;
        }
        if (m_loadIndex == m_loadTotal)
        {
            // The last finisher waits 0.1 s before the popup starts showing.
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(PreLoadComplete());
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// OnStart fires before any animation; the sound plays after a 0.05 s delay, and OnShow fires
    /// only once the tween has completed.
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
            // The DOMove is not awaited; it runs alongside the 0.8 s scale tween with the same
            // ease, so both finish together.
            if (scaleCenter)
            {
                container.position = scaleCenter.position;
                container.DOMove(m_ContainerPos, 0.8f).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(1, 0.8f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        else if (animType == AnimType.Slide)
        {
            yield return container.DOAnchorPosX(0, 1f).SetEase(Ease.Linear).WaitForCompletion();
        }

        foreach (var i in animDisables)
        {
            if (i != null) i.raycastTarget = true;
        }
        OnShow();

    }
    /// <summary>
    /// After the download, a non-packed current sprite with a texture is destroyed along with that
    /// texture, while any other sprite is just detached. This happens before the error check, so
    /// the old sprite is gone even when the load fails. On success a centred sprite replaces it;
    /// the callback gets the texture, or null on error.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, Action<Texture2D> callBack = null)
    {
        var www = new WWW(ResManager.streamingAssetPath + url);
        yield return www;

        if (www.isDone)
        {
            if (sr)
            {
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {
                    DestroyImmediate(sr.sprite.texture, false);
                    DestroyImmediate(sr.sprite, false);
                }
                else
                    sr.sprite = null;
            }
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D t2d = www.textureNonReadable;
                t2d.wrapMode = TextureWrapMode.Clamp;
                if (sr)
                    sr.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), Vector2.one * 0.5f);
                t2d.name = url;
                if (callBack != null)
                    callBack(t2d);
            }
            else
            {
                if (callBack != null)
                    callBack(null);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Same flow as the SpriteRenderer overload, plus SetNativeSize so the Image takes the
    /// texture's pixel size.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, Image sr, Action<Texture2D> callBack = null)
    {
        var www = new WWW(ResManager.streamingAssetPath + url);
        yield return www;

        if (www.isDone)
        {
            if (sr)
            {
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {
                    DestroyImmediate(sr.sprite.texture, false);
                    DestroyImmediate(sr.sprite, false);
                }
                else
                    sr.sprite = null;
            }
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D t2d = www.textureNonReadable;
                t2d.wrapMode = TextureWrapMode.Clamp;
                if (sr)
                {
                    sr.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), Vector2.one * 0.5f);
                    sr.SetNativeSize();
                }
                t2d.name = url;
                if (callBack != null)
                    callBack(t2d);
            }
            else
            {
                if (callBack != null)
                    callBack(null);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Destroys whatever texture the RawImage currently holds, then assigns the downloaded one
    /// directly without making a sprite.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, RawImage sr, Action<Texture2D> callBack = null)
    {
        var www = new WWW(ResManager.streamingAssetPath + url);
        yield return www;

        if (www.isDone)
        {
            if (sr && sr.texture)
            {
                DestroyImmediate(sr.texture, false);
            }
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D t2d = www.textureNonReadable;
                t2d.wrapMode = TextureWrapMode.Clamp;
                if (sr)
                    sr.texture = t2d;
                t2d.name = url;
                if (callBack != null)
                    callBack(t2d);
            }
            else
            {
                if (callBack != null)
                    callBack(null);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Only downloads and hands the clamped texture to the callback; nothing here keeps or destroys
    /// it, so the caller owns it.
    /// </summary>
    protected IEnumerator LoadTexture(string url, Action<Texture2D> callBack = null)
    {
        var www = new WWW(ResManager.streamingAssetPath + url);
        yield return www;

        if (www.isDone)
        {
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D t2d = www.textureNonReadable;
                t2d.wrapMode = TextureWrapMode.Clamp;
                t2d.name = url;
                if (callBack != null)
                    callBack(t2d);
            }
            else
            {
                if (callBack != null)
                    callBack(null);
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
    /// onWillCloseEvent fires first, then a block layer covers the screen for the whole close.
    /// After 0.5 s the sound plays and the closing tween runs: TopToCenter returns to y 1200 with
    /// InBack, Slide carries on to x -1200 and leaves on the opposite side, and Scale shrinks to 0
    /// while moving toward scaleCenter if one is set.
    /// </summary>
    IEnumerator _Close()
    {
        if (onWillCloseEvent != null)
            onWillCloseEvent.Invoke();
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("sound/pop_up_close2");

        if (animType == AnimType.TopToCenter)
        {
            yield return container.DOAnchorPosY(1200, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
        }
        else if (animType == AnimType.Scale)
        {
            if (scaleCenter)
                container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
            yield return container.DOScale(0, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        else if (animType == AnimType.Slide)
        {
            yield return container.DOAnchorPosX(-1200, 1f).SetEase(Ease.Linear).WaitForCompletion();
        }

        // The block layer is removed before OnClose and Destroy, and Destroy triggers OnDestroy,
        // which frees the loaded assets.
        BlockLayer.Remove(0);
        OnClose();
        Destroy(gameObject);
    }

    protected virtual void OnClose()
    {
        onCloseEvent.Invoke();
    }

    /// <summary>
    /// A sprite is destroyed only when its rect covers its whole texture, as with the sprites built
    /// by Sprite.Create in LoadAsset. Sub-sprites of a Sprites sheet are skipped, and the sheet's
    /// texture is destroyed in the second loop.
    /// </summary>
    protected virtual void OnDestroy()
    {
        foreach (var i in loadedSprite.Values)
        {
            if (i != null)
            {
                if (i.textureRect.width == i.texture.width && i.textureRect.height == i.texture.height)
                    DestroyImmediate(i);
            }
        }
        foreach (var i in loadedTexture2D.Values)
        {
            if (i != null)
                DestroyImmediate(i);
        }
        loadedSprite.Clear();
        loadedTexture2D.Clear();
        //解锁内容监听
        Messenger.RemoveListener("event_unlock_content", OnUnlockContents);
        Messenger.RemoveListener("event_unlock_level", OnUnlockLevels);
    }

    /// <summary>
    /// Instantiates the prefab loaded from Resources by name and parents it under the object tagged
    /// Canvas, resetting local scale to one and local position to zero. scaleCenter is passed on
    /// only when the root has a BasePopUp2. The return value is the root's T component, so the
    /// prefab root must carry T.
    /// </summary>
    public static T Show<T>(string name, Transform scaleCenter = null)
    {
        Transform ta = Instantiate(Resources.Load<Transform>(name));
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        ta.SetParent(canvas.transform);
        ta.transform.localScale = Vector3.one;
        ta.transform.localPosition = Vector3.zero;
        BasePopUp2 bp = ta.GetComponent<BasePopUp2>();
        if (bp) bp.scaleCenter = scaleCenter;
        return ta.GetComponent<T>();
    }

}
