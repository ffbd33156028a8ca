// Part of the drag-and-paint kit stand-in (written for UGUIDrag and SpriteDrag): where a dragged object rests and its glide back there, see README.
using System.Collections;
using UnityEngine;

sealed class DragHome
{
	const float BackTime = 0.3f;

	Vector3 m_position;
	Quaternion m_rotation = Quaternion.identity;
	Vector3 m_scale = Vector3.one;

	public bool kept;

	public void Keep(Transform t)
	{
		m_position = t.localPosition;
		m_rotation = t.localRotation;
		m_scale = t.localScale;
		kept = true;
	}

	public void Put(Transform t)
	{
		if (!t) return;
		t.localPosition = m_position;
		t.localRotation = m_rotation;
		t.localScale = m_scale;
	}

	// glides the object home over BackTime, easing out
	public IEnumerator Glide(Transform target)
	{
		Vector3 position = target.localPosition;
		Quaternion rotation = target.localRotation;
		Vector3 scale = target.localScale;
		for (float t = 0; t < BackTime;)
		{
			yield return null;
			t += Time.deltaTime;
			float u = Mathf.Clamp01(t / BackTime);
			float k = 1 - (1 - u) * (1 - u);
			if (target)
			{
				target.localPosition = Vector3.Lerp(position, m_position, k);
				target.localRotation = Quaternion.Slerp(rotation, m_rotation, k);
				target.localScale = Vector3.Lerp(scale, m_scale, k);
			}
		}
	}
}
