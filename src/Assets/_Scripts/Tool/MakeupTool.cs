/*
 * Applies makeup by erasing one or two painter canvases along the drag while a temporary overlay
 * canvas records the same stroke. At drag begin each main canvas is initialised once from
 * sourceTex or from a texture loaded by path. It is then put into erase mode with the pen
 * settings, and CreateTempPainter builds a matching Scribble canvas beside it. Every drag step
 * draws the same screen point on the main and temporary canvases. At drag end the temporary
 * canvas's render texture is stamped onto its main canvas, both strokes end and the temporary
 * canvas is destroyed, so each drag gets a fresh overlay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MakeupTool : BaseTool {

    [Space]
    [Header("Makeup Tool")]
    public RenderTexturePainter painterCanvas;
    public Texture2D penTex;
    public Texture2D sourceTex;
    public string sourceTexPath;

    [Header("第二个")]
    public RenderTexturePainter painterCanvas2;
    public Texture2D sourceTex2;
    public string sourceTexPath2;

    /// <summary>
    /// Overlays exist only from drag begin to drag end.
    /// </summary>
    protected RenderTexturePainter m_tempPainterCanvas;
    protected RenderTexturePainter m_tempPainterCanvas2;

    public float penScale = 1;

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragToolBegin(drag, eventData);
        BaseTool.currentTool = this;
        // An uninitialised canvas needs a source texture before Init; sourceTexPath must then name
        // a texture already present in BasePageManager.loadedTexture2D.
        if (!painterCanvas.isInited) {
            if (sourceTex) {
                painterCanvas.sourceTexture = sourceTex;
            } else {
                painterCanvas.sourceTexture = BasePageManager.loadedTexture2D[sourceTexPath];
            }
            // For Scribble canvases the looked-up texture only supplies the size: it is replaced
            // before Init by a new ARGB32 texture of the same size with repeat wrapping.
            if (painterCanvas.paintType == RenderTexturePainter.PaintType.Scribble) {
                var temp = new Texture2D(painterCanvas.sourceTexture.width, painterCanvas.sourceTexture.height, TextureFormat.ARGB32, false);
                temp.wrapMode = TextureWrapMode.Repeat;
                painterCanvas.sourceTexture = temp;
            }
            painterCanvas.Init();
        } else {
            //sourceTex设置为可视资源
            if (sourceTex) {
                painterCanvas.sourceTexture = sourceTex;
            } else if (!string.IsNullOrEmpty(sourceTexPath)) {
                painterCanvas.sourceTexture = BasePageManager.loadedTexture2D[sourceTexPath];
            }
        }
        // These pen settings are applied on every drag begin, whether or not the canvas was just
        // initialised.
        painterCanvas.penColor = Color.white;
        painterCanvas.canvasColor = Color.white;
        painterCanvas.isErase = true;
        painterCanvas.penTex = penTex;
        // The main canvas brush is 10% smaller than the overlay's: a penScale of 1 gives 0.9 here
        // and 1.0 on the overlay.
        painterCanvas.brushScale = penScale * 0.9f;
        painterCanvas.penMat.SetFloat("_Cutoff", 0.99f);


        // The second canvas is optional and goes through the same steps with its own textures but
        // the shared pen texture and scale.
        if (painterCanvas2) {
            if (!painterCanvas2.isInited) {
                if (sourceTex2) {
                    painterCanvas2.sourceTexture = sourceTex2;
                } else {
                    painterCanvas2.sourceTexture = BasePageManager.loadedTexture2D[sourceTexPath2];
                }
                if (painterCanvas2.paintType == RenderTexturePainter.PaintType.Scribble) {
                    var temp = new Texture2D(painterCanvas2.sourceTexture.width, painterCanvas2.sourceTexture.height, TextureFormat.ARGB32, false);
                    temp.wrapMode = TextureWrapMode.Repeat;
                    painterCanvas2.sourceTexture = temp;
                }
                painterCanvas2.Init();
            } else {
                //sourceTex设置为可视资源
                if (sourceTex2) {
                    painterCanvas2.sourceTexture = sourceTex2;
                } else if (!string.IsNullOrEmpty(sourceTexPath2)) {
                    painterCanvas2.sourceTexture = BasePageManager.loadedTexture2D[sourceTexPath2];
                }
            }
            painterCanvas2.penColor = Color.white;
            painterCanvas2.canvasColor = Color.white;
            painterCanvas2.isErase = true;
            painterCanvas2.penTex = penTex;
            painterCanvas2.brushScale = penScale * 0.9f;
            painterCanvas2.penMat.SetFloat("_Cutoff", 0.99f);
        }

        //画布copy
        CreateTempPainter();
    }

    /// <summary>
    /// Each overlay copies sorting, canvas size, shaders, mask, transform and mesh from its main
    /// canvas and takes sourceTex, or the path texture, as its source. It is offset by -0.0001 on
    /// local z from the main canvas. isAutoInit is turned off and Init is called once all
    /// properties are set. CreateTempPainter reads the main canvas's settings, so it runs at the
    /// end of OnDragToolBegin.
    /// </summary>
    protected virtual void CreateTempPainter() {
        GameObject go = new GameObject("temp paint canvas");
        m_tempPainterCanvas = go.AddComponent<RenderTexturePainter>();
        m_tempPainterCanvas.sortingLayerName = painterCanvas.sortingLayerName;
        m_tempPainterCanvas.sortingOrder = painterCanvas.sortingOrder;
        m_tempPainterCanvas.useSourceTexSize = false;
        m_tempPainterCanvas.canvasWidth = painterCanvas.canvasWidth;
        m_tempPainterCanvas.canvasHeight = painterCanvas.canvasHeight;
        m_tempPainterCanvas.paintShader = painterCanvas.paintShader;
        m_tempPainterCanvas.scribbleShader = painterCanvas.scribbleShader;
        m_tempPainterCanvas.paintType = RenderTexturePainter.PaintType.Scribble;
        if (sourceTex) {
            m_tempPainterCanvas.sourceTexture = sourceTex;
        } else {
            m_tempPainterCanvas.sourceTexture = BasePageManager.loadedTexture2D[sourceTexPath];
        }
        // Falls back to the main canvas's pen texture when penTex is unset.
        m_tempPainterCanvas.penTex = penTex != null ? penTex : painterCanvas.penTex;
        m_tempPainterCanvas.maskTexture = painterCanvas.maskTexture;
        m_tempPainterCanvas.brushScale = penScale;

        m_tempPainterCanvas.isAutoInit = false;
        m_tempPainterCanvas.isAutoDestroy = true;
        m_tempPainterCanvas.transform.parent = painterCanvas.transform.parent;
        m_tempPainterCanvas.transform.localPosition = painterCanvas.transform.localPosition + new Vector3(0,0,-0.0001f);
        m_tempPainterCanvas.transform.localScale = painterCanvas.transform.localScale;
        m_tempPainterCanvas.transform.localRotation = painterCanvas.transform.localRotation;
        m_tempPainterCanvas.Init();
        m_tempPainterCanvas.penMat.SetFloat("_Cutoff", 0.99f);
        m_tempPainterCanvas.GetComponent<MeshFilter>().sharedMesh = painterCanvas.GetComponent<MeshFilter>().sharedMesh;

        if (painterCanvas2) {
            GameObject go2 = new GameObject("temp paint canvas");
            m_tempPainterCanvas2 = go2.AddComponent<RenderTexturePainter>();
            m_tempPainterCanvas2.sortingLayerName = painterCanvas2.sortingLayerName;
            m_tempPainterCanvas2.sortingOrder = painterCanvas2.sortingOrder;
            m_tempPainterCanvas2.useSourceTexSize = false;
            m_tempPainterCanvas2.canvasWidth = painterCanvas2.canvasWidth;
            m_tempPainterCanvas2.canvasHeight = painterCanvas2.canvasHeight;
            m_tempPainterCanvas2.paintShader = painterCanvas2.paintShader;
            m_tempPainterCanvas2.scribbleShader = painterCanvas2.scribbleShader;
            m_tempPainterCanvas2.paintType = RenderTexturePainter.PaintType.Scribble;
            if (sourceTex2) {
                m_tempPainterCanvas2.sourceTexture = sourceTex2;
            } else {
                m_tempPainterCanvas2.sourceTexture = BasePageManager.loadedTexture2D[sourceTexPath2];
            }
            m_tempPainterCanvas2.penTex = penTex != null ? penTex : painterCanvas2.penTex;
            m_tempPainterCanvas2.maskTexture = painterCanvas2.maskTexture;
            m_tempPainterCanvas2.brushScale = penScale;
            m_tempPainterCanvas2.isAutoInit = false;
            m_tempPainterCanvas2.isAutoDestroy = true;
            m_tempPainterCanvas2.transform.parent = painterCanvas2.transform.parent;
            m_tempPainterCanvas2.transform.localPosition = painterCanvas2.transform.localPosition + new Vector3(0, 0, -0.0001f);
            m_tempPainterCanvas2.transform.localScale = painterCanvas2.transform.localScale;
            m_tempPainterCanvas2.transform.localRotation = painterCanvas2.transform.localRotation;
            m_tempPainterCanvas2.Init();
            m_tempPainterCanvas2.penMat.SetFloat("_Cutoff", 0.99f);
            m_tempPainterCanvas2.GetComponent<MeshFilter>().sharedMesh = painterCanvas2.GetComponent<MeshFilter>().sharedMesh;
        }
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragTool(drag, eventData);
        // The drawing point is triggerPos when set, otherwise the dragged object, converted to
        // screen space with the main camera.
        var temp = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;
        var pos = Camera.main.WorldToScreenPoint(temp.position);
        painterCanvas.Drawing(pos);
        m_tempPainterCanvas.Drawing(pos);
        // The second pair is drawn only when its overlay exists, and CreateTempPainter builds one
        // whenever painterCanvas2 is set.
        if (m_tempPainterCanvas2) {
            painterCanvas2.Drawing(pos);
            m_tempPainterCanvas2.Drawing(pos);
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragToolEnd(drag, eventData);
        // Erase mode is switched off before the overlay is stamped and switched back on at the
        // next drag begin.
        painterCanvas.isErase = false;
        // Blend values 1 and 0 are set on the overlay's material, which ClickDraw then uses to
        // draw the overlay's render texture once, at the overlay's screen position, onto the main
        // canvas.
        m_tempPainterCanvas.canvasMat.SetFloat("_BlendSrc", 1f);
        m_tempPainterCanvas.canvasMat.SetFloat("_BlendDst", 0);
        painterCanvas.ClickDraw(Camera.main.WorldToScreenPoint(m_tempPainterCanvas.transform.position), Camera.main, m_tempPainterCanvas.renderTexture, 1, m_tempPainterCanvas.canvasMat);
        painterCanvas.EndDraw();
        m_tempPainterCanvas.EndDraw();
        // Destroyed immediately and nulled so the next drag begin builds a fresh overlay;
        // OnDragTool uses m_tempPainterCanvas without a check, so drag steps are expected only
        // between a begin and its end.
        GameObject.DestroyImmediate(m_tempPainterCanvas.gameObject);
        m_tempPainterCanvas = null;

        // The second canvas repeats the stamp, end and destroy steps with its own overlay.
        if (m_tempPainterCanvas2) {
            painterCanvas2.isErase = false;
            m_tempPainterCanvas2.canvasMat.SetFloat("_BlendSrc", 1f);
            m_tempPainterCanvas2.canvasMat.SetFloat("_BlendDst", 0);
            painterCanvas2.ClickDraw(Camera.main.WorldToScreenPoint(m_tempPainterCanvas2.transform.position), Camera.main, m_tempPainterCanvas2.renderTexture, 1, m_tempPainterCanvas2.canvasMat);
            painterCanvas2.EndDraw();
            m_tempPainterCanvas2.EndDraw();
            GameObject.DestroyImmediate(m_tempPainterCanvas2.gameObject);
            m_tempPainterCanvas2 = null;
        }
    }
}
