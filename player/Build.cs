using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
	// Small helpers for building scenes and prefabs in code, as the scene files would hold them.
	public static class Build
	{
		public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		// a UI object: anchored position and size in canvas pixels
		public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
		{
			GameObject go = Go(name, parent);
			RectTransform rt = go.AddComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(x, y);
			rt.sizeDelta = new Vector2(w, h);
			return go;
		}

		// anchors the object to a point of its parent's rectangle ((0.5, 1) the top middle), keeping its anchored position
		public static T Anchor<T>(T c, float x, float y) where T : Component
		{
			RectTransform rt = (RectTransform)c.transform;
			Vector2 position = rt.anchoredPosition;
			rt.anchorMin = rt.anchorMax = new Vector2(x, y);
			rt.anchoredPosition = position;
			return c;
		}

		public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
		{
			return Ui(name, parent, x, y, w, h).AddComponent<Image>();
		}

		public static RawImage RawImage(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
		{
			return Ui(name, parent, x, y, w, h).AddComponent<RawImage>();
		}

		public static Button Button(string name, Transform parent, float x, float y, UnityAction onClick)
		{
			Image image = Image(name, parent, x, y);
			Button button = image.gameObject.AddComponent<Button>();
			if (onClick != null) button.onClick.AddListener(onClick);
			return button;
		}

		// a screen-space canvas: 100 canvas pixels a world unit, centred on the camera
		public static Canvas Canvas(string name, int sortingOrder = 0, Transform parent = null)
		{
			GameObject go = Go(name, parent);
			Canvas canvas = go.AddComponent<Canvas>();
			canvas.sortingOrder = sortingOrder;
			((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			go.transform.localScale = Vector3.one * 0.01f;
			return canvas;
		}

		// a full-screen image that takes every touch under it
		public static Image Blocker(string name, Transform canvas)
		{
			Image image = Image(name, canvas, 0, 0, Screen.width, Screen.height);
			image.color = new Color(0, 0, 0, 0);
			return image;
		}

		public static Camera Camera()
		{
			GameObject go = Go("Main Camera", null, 0, 0);
			go.transform.localPosition = new Vector3(0, 0, -10);
			go.tag = "MainCamera";
			return go.AddComponent<Camera>();
		}

		public static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0)
		{
			return Go(name, parent, x, y).AddComponent<SpriteRenderer>();
		}

		public static ParticleSystem Particle(string name, Transform parent)
		{
			return Go(name, parent).AddComponent<ParticleSystem>();
		}

		public static BasePageManager.Asset Asset(string path, BasePageManager.AssetType type)
		{
			BasePageManager.Asset asset = new BasePageManager.Asset();
			asset.path = path;
			asset.type = type;
			asset.folder = BasePageManager.AssetPath.StreamingAssets;
			return asset;
		}

		// a preload list of StreamingAssets images: sprites, then textures
		public static BasePageManager.Asset[] Preload(string[] sprites, params string[] textures)
		{
			List<BasePageManager.Asset> list = new List<BasePageManager.Asset>();
			foreach (string path in sprites) list.Add(Asset(path, BasePageManager.AssetType.Sprite));
			foreach (string path in textures) list.Add(Asset(path, BasePageManager.AssetType.Texture2D));
			return list.ToArray();
		}
	}
}
