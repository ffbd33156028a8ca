/*
 * Describes preload entries (Asset) and keeps static sprite and texture caches keyed by asset
 * path. LoadAsset is a coroutine that fills whichever dictionaries it is given. It reads from
 * Resources directly, or reads image files from StreamingAssets through WWW and builds textures
 * and sprites from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasePageManager : MonoBehaviour
{
	public enum AssetPath
	{
		Resources,
		StreamingAssets
	}

	public enum AssetType
	{
		Texture2D,
		Sprite,
		Sprites
	}

	public enum WarpMode
	{
		Clamp,
		Repeat
	}

	[Serializable]
	public class Asset
	{
		public AssetPath folder = AssetPath.StreamingAssets;
		public AssetType type = AssetType.Sprite;
		public string path;
		public bool readable;
		public WarpMode warpMode = WarpMode.Clamp;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public SpriteMeshType meshType = SpriteMeshType.FullRect;
	}

	/// <summary>
	/// Static, so entries outlive scenes until someone removes them.
	/// </summary>
	public static Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
	public static Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

	// Loads one asset of a preload list into the given caches, as BasePopUp's preload does.
	public static IEnumerator LoadAsset(Asset asset, Dictionary<string, Sprite> sprites, Dictionary<string, Texture2D> textures)
	{
		if (asset.folder == AssetPath.Resources)
		{
			if (asset.type == AssetType.Sprites)
			{
				// Loads every sprite of the sliced texture synchronously, keyed path + "/" + name:
				// "UI/icons" with sprite "a" gives "UI/icons/a"; the texture key holds the last
				// sprite's texture.
				foreach (Sprite sp in Resources.LoadAll<Sprite>(asset.path))
				{
					sprites[asset.path + "/" + sp.name] = sp;
					textures[asset.path] = sp.texture;
				}
			}
			else if (asset.type == AssetType.Sprite)
			{
				ResourceRequest rr = Resources.LoadAsync<Sprite>(asset.path);
				yield return rr;
				// A missing asset stores null under its path, since the cast yields null.
				sprites[asset.path] = rr.asset as Sprite;
			}
			else
			{
				ResourceRequest rr = Resources.LoadAsync<Texture2D>(asset.path);
				yield return rr;
				textures[asset.path] = rr.asset as Texture2D;
			}
			yield break;
		}

		WWW www = new WWW(ResManager.streamingAssetPath + asset.path);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			// Readable keeps a CPU-side copy of the pixels; the non-readable texture does not.
			Texture2D tex = asset.readable ? www.texture : www.textureNonReadable;
			tex.wrapMode = asset.warpMode == WarpMode.Repeat ? TextureWrapMode.Repeat : TextureWrapMode.Clamp;
			tex.filterMode = FilterMode.Bilinear;
			tex.name = asset.path;
			textures[asset.path] = tex;
			// The texture is cached under the path for every type; only Sprite also gets a sprite,
			// at 100 pixels per unit, under the same key.
			if (asset.type == AssetType.Sprite)
			{
				sprites[asset.path] = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), asset.pivot, 100, 0, asset.meshType);
			}
		}
		else
		{
			// On error nothing is cached.
			Debug.Log(www.error);
		}
		www.Dispose();
	}
}
