using System;
using System.IO;
using DG.Tweening;
using UnityEngine;

public static class PerformKit
{
	public static void performWithDelay(Action action, float delay)
	{
		// The sequence is not linked to any GameObject, so the action still runs after the caller
		// is destroyed.
		DOTween.Sequence().AppendInterval(delay).AppendCallback(() => action());
	}

	// saves the part of the render texture at offset, of the given size, as name.png in the persistent data folder
	public static void SaveRenderTextureToPNG(RenderTexture rt, string name, Vector2 offset, Vector2 size)
	{
		// The caller's active render texture is restored after reading.
		RenderTexture active = RenderTexture.active;
		RenderTexture.active = rt;
		Texture2D tex = new Texture2D((int)size.x, (int)size.y, TextureFormat.ARGB32, false);
		// ReadPixels reads from the active render texture. Its rect origin is bottom-left.
		tex.ReadPixels(new Rect(offset.x, offset.y, size.x, size.y), 0, 0);
		tex.Apply();
		RenderTexture.active = active;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name + ".png"), tex.EncodeToPNG());
		UnityEngine.Object.Destroy(tex);
	}
}
