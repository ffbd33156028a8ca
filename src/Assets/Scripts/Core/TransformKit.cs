/*
 * Extension helpers for transforms: a search by a path of names, setting one axis of the local
 * position, and DOTween fades over all sprites below an object.
 */
using DG.Tweening;
using UnityEngine;

public static class TransformKit
{
	// "A->B": B somewhere below A, A somewhere below parent
	public static Transform findChild(Transform parent, string path)
	{
		Transform t = parent;
		foreach (string name in path.Split(new string[] { "->" }, System.StringSplitOptions.None))
		{
			t = FindDescendant(t, name);
			if (t == null)
			{
				return null;
			}
		}
		return t;
	}

	/// <summary>
	/// Direct children are checked first, then each child's subtree in turn. So with X/Z/B and Y/B
	/// under one parent, B is found as X/Z/B.
	/// </summary>
	static Transform FindDescendant(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
		}
		foreach (Transform child in parent)
		{
			Transform found = FindDescendant(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static void SetLocalPosX(this Transform t, float x)
	{
		t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
	}

	public static void SetLocalPosY(this Transform t, float y)
	{
		t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
	}

	// fades every sprite of the object and its children out (in), leaving them active
	public static void SpriteFadeOut(this Transform t, float duration = 0.5f)
	{
		SpriteFade(t, 0, duration);
	}

	public static void SpriteFadeIn(this Transform t, float duration = 0.5f)
	{
		SpriteFade(t, 1, duration);
	}

	static void SpriteFade(Transform t, float alpha, float duration)
	{
		foreach (SpriteRenderer sr in t.GetComponentsInChildren<SpriteRenderer>(true))
		{
			// Stops any running tween on the renderer, so a fade in can't fight a fade out that is
			// still running.
			sr.DOKill();
			sr.DOFade(alpha, duration);
		}
	}
}
