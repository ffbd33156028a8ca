// Stand-in for Unity's UnityEngine.Camera: orthographic, 100 pixels a unit on a 1024 x 768 screen; rendering is state only (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 3.84f;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.Live<Camera>())
				{
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (p.y - c.y) / UnitsPerPixel + pixelHeight / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - pixelWidth / 2f) * UnitsPerPixel + c.x, (p.y - pixelHeight / 2f) * UnitsPerPixel + c.y, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(w, Vector3.forward);
		}

		// A renderer is not rebuilt: the target texture gets a blank picture of its size.
		public void Render()
		{
			if (targetTexture != null) targetTexture.m_rendered = true;
		}
	}
}
