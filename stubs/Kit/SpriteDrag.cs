// Stand-in for the drag-and-paint kit's SpriteDrag (written from its callers), see README.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Drags a world sprite: a press on its own collider starts the drag, the target follows the mouse, hover messages
// (the 2D colliders under the trigger point, its own left out) go to this GameObject, and on release the target
// glides home. canDrag = false mid-drag stops the target where it is (the release still ends the drag);
// enabled = false mid-drag sends it home.
public class SpriteDrag : MonoBehaviour
{

	public Transform dragTarget;
	public Transform triggerPos;
	public float triggerRadius = 0.1f;
	public bool canDrag = true;
	public bool sendHoverEvent;
	public string onHoverMethodName;
	public string onHoverOutMethodName;

	public event Action<SpriteDrag> OnBeginDragAction;
	public event Action<SpriteDrag> OnDragAction;
	public event Action<SpriteDrag> OnEndDragAction;
	public event Action<SpriteDrag> OnTweenBackAction;

	bool m_dragging;
	bool m_held;
	bool m_hovering;
	bool m_returning;
	readonly DragHome m_home = new DragHome();
	bool m_away;
	Coroutine m_back;

	void Start()
	{
		if (dragTarget == null) dragTarget = transform;
		if (!m_away) m_home.Keep(dragTarget);
	}

	void Update()
	{
		if (!m_dragging && !m_held && canDrag && Input.GetMouseButtonDown(0) && PressedOnSelf())
		{
			if (dragTarget == null) dragTarget = transform;
			// caught on its way home (or stopped away from it): it goes on from there, and its home stays
			if (m_returning)
			{
				if (m_back != null) StopCoroutine(m_back);
				m_back = null;
				m_returning = false;
			}
			if (!m_away) m_home.Keep(dragTarget);
			m_away = true;
			m_dragging = true;
			m_hovering = false;
			Follow();
			if (OnBeginDragAction != null) OnBeginDragAction(this);
		}
		if (m_dragging && !canDrag)
		{
			m_dragging = false;
			m_held = true;
			HoverOut();
		}
		if (m_dragging && Input.GetMouseButton(0))
		{
			Follow();
			if (OnDragAction != null) OnDragAction(this);
			if (m_dragging && sendHoverEvent) Hover();
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (m_held)
			{
				m_held = false;
				if (OnEndDragAction != null) OnEndDragAction(this);
			}
			else if (m_dragging)
			{
				m_dragging = false;
				HoverOut();
				if (OnEndDragAction != null) OnEndDragAction(this);
				BackPosition();
			}
		}
	}

	// Ends a running drag (without OnEndDragAction) and glides the target home; OnTweenBackAction when it is there.
	public void BackPosition()
	{
		if (m_dragging)
		{
			m_dragging = false;
			HoverOut();
		}
		m_held = false;
		if (m_returning) return;
		if (dragTarget == null) dragTarget = transform;
		if (!m_home.kept) m_home.Keep(dragTarget);
		m_returning = true;
		if (gameObject.activeInHierarchy) m_back = StartCoroutine(GoHome());
		else ArriveHome();
	}

	IEnumerator GoHome()
	{
		yield return m_home.Glide(dragTarget);
		m_back = null;
		ArriveHome();
	}

	void ArriveHome()
	{
		m_home.Put(dragTarget);
		m_returning = false;
		m_away = false;
		if (OnTweenBackAction != null) OnTweenBackAction(this);
	}

	void OnDisable()
	{
		m_held = false;
		if (m_dragging)
		{
			BackPosition();
		}
		else if (m_returning && !gameObject.activeInHierarchy)
		{
			if (m_back != null) StopCoroutine(m_back);
			m_back = null;
			ArriveHome();
		}
	}


	bool PressedOnSelf()
	{
		Camera cam = Camera.main;
		if (cam == null) return false;
		Collider2D hit = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
		return hit != null && IsOwn(hit);
	}

	bool IsOwn(Collider2D col)
	{
		return col.transform.IsChildOf(transform) || (dragTarget != null && col.transform.IsChildOf(dragTarget));
	}

	void Follow()
	{
		Camera cam = Camera.main;
		if (cam == null || dragTarget == null) return;
		Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
		dragTarget.position = new Vector3(world.x, world.y, dragTarget.position.z);
	}

	void Hover()
	{
		Transform trigger = triggerPos != null ? triggerPos : dragTarget;
		List<Collider2D> hits = new List<Collider2D>();
		foreach (Collider2D col in Physics2D.OverlapCircleAll(trigger.position, triggerRadius))
		{
			if (!IsOwn(col)) hits.Add(col);
		}
		if (hits.Count == 0)
		{
			HoverOut();
			return;
		}
		m_hovering = true;
		if (!string.IsNullOrEmpty(onHoverMethodName)) gameObject.SendMessage(onHoverMethodName, hits.ToArray());
	}

	void HoverOut()
	{
		if (!m_hovering) return;
		m_hovering = false;
		if (!string.IsNullOrEmpty(onHoverOutMethodName)) gameObject.SendMessage(onHoverOutMethodName);
	}
}
