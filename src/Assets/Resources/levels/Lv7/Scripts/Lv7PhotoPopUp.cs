/*
 * Photo popup for level 7. OnCapture renders the CaptureDesign layer with a temporary camera into
 * a 768x1024 render texture, crops the region spanned by markers p1 and p2, and shows it in
 * m_captureImg. It then runs a timed completion sequence. Markers r1 and r2 calibrate world units
 * to texture pixels for both the crop size and the crop origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lv7PhotoPopUp : BasePopupGame
{
    public Transform m_ImgMask;
    public Transform m_savePicZone;
    public Transform m_saveImageContainer;
    public Image m_captureImg;
    public Transform m_numTF;

    public Image m_bg;
    public Image m_bg2;

    protected override void InitGame()
    {
        m_bg.sprite = loadedSprite["Lv7/photo/bg.png"];
        m_bg2.sprite = loadedSprite["Lv7/photo/bg2.png"];
    }

    protected override void StartGame()
    {
        GameAudio.Instance.PlayVO(59);
    }

    public void OnCapture()
    {
        Debug.Log("####  capture  ####");

        m_ImgMask.gameObject.SetActive(true);
        Texture2D icon = CaptureDesign();
        // The pivot is at the centre with 100 pixels per unit; FullRect keeps the sprite as a
        // plain quad.
        m_captureImg.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.FullRect);
        StartCoroutine(CaptureFinishAnim());
    }

    IEnumerator CaptureFinishAnim()
    {
        // Input stays blocked for the whole 7.5-second sequence: 0.5 s, the number animation, 6 s,
        // particles, 1 s, and then the popup completes.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.5f);
        m_numTF.GetComponent<JumpingNumberTextController>().TestChange();
        yield return new WaitForSeconds(6f);
        BaseSalonManager.Instance.ShowFullParticle(true);
        yield return new WaitForSeconds(1f);
        BlockLayer.Remove(0);
        base.StartCoroutine(Complete(true));
    }

    #region picture

    private Vector2 GetSaveImageZoneSize()
    {
        Transform imgContainer = m_savePicZone;
        Transform p1 = TransformKit.findChild(imgContainer, "p1");
        Transform p2 = TransformKit.findChild(imgContainer, "p2");
        Transform r1 = TransformKit.findChild(imgContainer, "r1");
        Transform r2 = TransformKit.findChild(imgContainer, "r2");

        Vector3 pos1 = p1.position;
        Vector3 pos2 = p2.position;
        Vector3 posR1 = r1.position;
        Vector3 posR2 = r2.position;

        // The r1 to r2 distance is treated as the 768-pixel texture width, which gives pixels per
        // world unit: r1.x -3.84 and r2.x 3.84 give 100. p1 at (-2,-1) and p2 at (2,3) then give a
        // 400x400 crop. r1 and r2 must differ in x.
        float per = 768 / Mathf.Abs(posR2.x - posR1.x);

        Vector2 siz = new Vector2(Mathf.Abs(pos2.x - pos1.x), Mathf.Abs(pos1.y - pos2.y)) * per;
        return siz;
    }

    private Vector3 GetSaveImageZoneOrigin()
    {
        Transform imgContainer = m_savePicZone;
        Transform p1 = TransformKit.findChild(imgContainer, "p1");
        Transform p2 = TransformKit.findChild(imgContainer, "p2");
        Transform r1 = TransformKit.findChild(imgContainer, "r1");
        Transform r2 = TransformKit.findChild(imgContainer, "r2");

        Vector3 pos1 = p1.position;
        Vector3 pos2 = p2.position;
        Vector3 posR1 = r1.position;
        Vector3 posR2 = r2.position;

        float per = 768 / Mathf.Abs(posR2.x - posR1.x);

        // This is p1's distance from r1 in pixels, with both axes taken as absolute values. With
        // r1 at (-3.84,-5.12), p1 at (-2,-1) and 100 pixels per unit, it is (184,412).
        Vector3 offset = new Vector3(Mathf.Abs(pos1.x - posR1.x), Mathf.Abs(pos1.y - posR1.y), 0) * per;
        return offset;
    }

    private Transform GetSaveImageContainer()
    {
        return m_saveImageContainer;
    }

    private Texture2D CaptureDesign()
    {
        Vector2 siz = GetSaveImageZoneSize();
        Transform saveImgParent = GetSaveImageContainer();
        Transform oldParent = saveImgParent.parent;
        Vector3 oldPos = saveImgParent.localPosition;
        Vector3 oldScale = saveImgParent.localScale;
        // The container is moved under the main camera's parent at world origin with unit scale,
        // so the capture camera at x,y 0 frames it. It is restored right after rendering.
        saveImgParent.SetParent(Camera.main.transform.parent);
        saveImgParent.localScale = Vector3.one;
        saveImgParent.position= Vector3.zero;
        Vector3 pos = Vector2.zero;
        Vector2 rtSiz = new Vector2(768, 1024);

        // Listeners receive start and end events around the render and the readback.
        Messenger.DispatchEvent("event_capture_start");
        RenderTexture rt = RenderTexture.GetTemporary((int)rtSiz.x, (int)rtSiz.y, 16, RenderTextureFormat.ARGB32);
        rt.autoGenerateMips = false;

        GameObject go = new GameObject();
        Camera cam = go.AddComponent<Camera>();
        // Projection settings copy the main camera, but only the CaptureDesign layer is drawn.
        cam.clearFlags = Camera.main.clearFlags;
        cam.backgroundColor = Camera.main.backgroundColor;
        cam.orthographic = Camera.main.orthographic;
        cam.orthographicSize = Camera.main.orthographicSize;
        cam.transform.position = new Vector3(pos.x, pos.y, Camera.main.transform.position.z); 
        cam.cullingMask = 1 << LayerMask.NameToLayer("CaptureDesign");
        cam.targetTexture = rt;
        // Renders once into the texture. The target is cleared before the camera object is
        // destroyed.
        cam.Render();
        cam.targetTexture = null;
        GameObject.Destroy(go);
        saveImgParent.SetParent(oldParent);
        saveImgParent.localScale = oldScale;
        saveImgParent.localPosition = oldPos;
        
        // ReadPixels reads from the active render texture, so rt is made active and the previous
        // texture restored afterwards. The float size is truncated to int for the texture
        // dimensions.
        RenderTexture currentRT = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D icon = new Texture2D((int)siz.x, (int)siz.y, TextureFormat.ARGB32, false);
        Vector3 offset = GetSaveImageZoneOrigin();
        Vector2 offset2 = new Vector2(offset.x, offset.y);
        icon.ReadPixels(new Rect(offset.x, offset.y, siz.x, siz.y), 0, 0);
        icon.Apply();
        RenderTexture.active = currentRT;
        Messenger.DispatchEvent("event_capture_end");

        // The render texture is saved before it is released, because it cannot be used after
        // ReleaseTemporary.
        PerformKit.SaveRenderTextureToPNG(rt, "test", offset2, siz);
        if (rt != null) {
            RenderTexture.ReleaseTemporary(rt);
        }

        return icon;
    }

    #endregion
}
