// Stand-in for the drag-and-paint kit's RenderTexturePainter (written from its callers), see README.
using UnityEngine;

// Paints with a pen texture on a render texture shown on a quad. The pixels are a renderer's job: this keeps the
// state the tools set and read (inited, erase mode, pen, brush, colours, alpha, sizes, materials, texture).
public class RenderTexturePainter : MonoBehaviour
{
	public enum PaintType
	{
		Scribble,
		DrawLine,
	}

	public PaintType paintType = PaintType.Scribble;
	public Texture2D sourceTexture;
	public Texture2D penTex;
	public Texture2D maskTexture;
	// shaders: the tools only copy these from one painter to another
	public Shader paintShader;
	public Shader scribbleShader;
	public float brushScale = 1;
	public bool isErase;
	public Color penColor = Color.white;
	public Color canvasColor = Color.clear;
	public float canvasAlpha = 1;
	public bool useSourceTexSize = true;
	public float canvasWidth;
	public float canvasHeight;
	public string sortingLayerName = "Default";
	public int sortingOrder;
	public bool isAutoInit = true;
	public bool isAutoDestroy;

	public Material penMat;
	public Material canvasMat;
	public RenderTexture renderTexture;

	public bool isInited { get; private set; }

	void Start()
	{
		if (isAutoInit && !isInited) Init();
	}

	public void Init()
	{
		if (useSourceTexSize && sourceTexture != null)
		{
			canvasWidth = sourceTexture.width;
			canvasHeight = sourceTexture.height;
		}
		int width = canvasWidth > 0 ? (int)canvasWidth : Texture2D.PlaceholderSize;
		int height = canvasHeight > 0 ? (int)canvasHeight : Texture2D.PlaceholderSize;
		renderTexture = new RenderTexture(width, height, 0);
		penMat = new Material(Shader.Find("Sprites/Default"));
		penMat.mainTexture = penTex;
		canvasMat = new Material(Shader.Find("Sprites/Default"));
		canvasMat.mainTexture = renderTexture;
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null) filter = gameObject.AddComponent<MeshFilter>();
		if (filter.sharedMesh == null) filter.sharedMesh = new Mesh();
		isInited = true;
	}

	public void Dispose()
	{
		renderTexture = null;
		penMat = null;
		canvasMat = null;
		isInited = false;
	}

	// a point of a stroke, in screen pixels; `connect` joins it to the stroke's last point
	public void Drawing(Vector3 screenPos, Camera camera = null, bool connect = true)
	{
	}

	public void EndDraw()
	{
	}

	// stamps a texture once at a screen point
	public void ClickDraw(Vector3 screenPos, Camera camera, Texture pen, float scale, Material mat)
	{
	}

	public void ClearCanvas()
	{
	}

	void OnDestroy()
	{
		if (isAutoDestroy) Dispose();
	}
}
