// Stand-in for the kit's SpriteLayerInputManager (taps on world sprites; written from its callers), see README.
using UnityEngine;
using UnityEngine.UI;

// On a tap (mouse down, then up without moving far) on a 2D collider, sends "OnClick" with a TouchEvent to the
// receiver (its own GameObject when not set). The collider hit is the top one under the pointer; a touch that begins
// on an interface element taking raycasts (a popup's mask, a block layer) is the interface's and reaches no sprite.
public class SpriteLayerInputManager : MonoBehaviour
{
	const float TapDistance = 10f;

	public class TouchEvent
	{
		public GameObject pointerOnObject;
	}

	public GameObject receiver;

	bool m_pressed;
	Vector3 m_pressPosition;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_pressed = !OverInterface(Input.mousePosition);
			m_pressPosition = Input.mousePosition;
		}
		if (!Input.GetMouseButtonUp(0) || !m_pressed) return;
		m_pressed = false;
		if (Vector3.Distance(Input.mousePosition, m_pressPosition) > TapDistance) return;
		Camera cam = Camera.main;
		if (cam == null) return;
		Collider2D hit = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
		if (hit == null) return;
		TouchEvent evt = new TouchEvent();
		evt.pointerOnObject = hit.gameObject;
		GameObject target = receiver != null ? receiver : gameObject;
		target.SendMessage("OnClick", evt);
	}

	static bool OverInterface(Vector2 screenPoint)
	{
		foreach (Graphic g in FindObjectsOfType<Graphic>())
		{
			Vector2 local;
			if (g.raycastTarget && g.GetComponentInParent<Canvas>() != null
				&& RectTransformUtility.ScreenPointToLocalPointInRectangle(g.rectTransform, screenPoint, Camera.main, out local)
				&& g.rectTransform.rect.Contains(local)) return true;
		}
		return false;
	}
}
