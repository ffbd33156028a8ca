// Stand-in for the drag-and-paint kit's UGUIDrag (written from its callers), see README.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

// Drags a UI object: the drag target follows the pointer, hover messages go to this GameObject while the trigger
// point overlaps 2D colliders, and on release the target glides home (where the drag started).
// canDrag = false or enabled = false mid-drag ends the drag there, without OnEndDragAction: the target stays where it
// is until someone calls BackPosition (the callers do, after their own animation); once home it can be dragged again.
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

	public Transform dragTarget;
	public Transform triggerPos;
	public float triggerRadius = 0.1f;
	public bool sendHoverEvent;
	public string onHoverMethodName;
	public string onHoverOutMethodName;

	public event Func<PointerEventData, bool> DragValidCheckEvent;
	public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
	public event Action<UGUIDrag, PointerEventData> OnDragAction;
	public event Action<UGUIDrag, PointerEventData> OnEndDragAction;
	public event Action<UGUIDrag> OnTweenStartAction;
	public event Action<UGUIDrag> OnTweenOverAction;

	bool m_canDrag = true;
	bool m_hovering;
	bool m_returning;
	readonly DragHome m_home = new DragHome();
	bool m_away;
	Coroutine m_back;

	public bool isDragging { get; private set; }

	public bool canDrag
	{
		get { return m_canDrag; }
		set
		{
			m_canDrag = value;
			if (!value && isDragging) StopDragging();
		}
	}

	void Start()
	{
		EnsureTargets();
		if (!m_away) m_home.Keep(dragTarget);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!isActiveAndEnabled || !m_canDrag || isDragging) return;
		if (DragValidCheckEvent != null)
		{
			foreach (Func<PointerEventData, bool> check in DragValidCheckEvent.GetInvocationList())
			{
				if (!check(eventData)) return;
			}
		}
		EnsureTargets();
		// caught on its way home (or stopped away from it): it goes on from there, and its home stays
		if (m_returning)
		{
			if (m_back != null) StopCoroutine(m_back);
			m_back = null;
			m_returning = false;
		}
		if (!m_away) m_home.Keep(dragTarget);
		m_away = true;
		isDragging = true;
		m_hovering = false;
		Follow(eventData);
		if (OnBeginDragAction != null) OnBeginDragAction(this, eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!isDragging) return;
		Follow(eventData);
		if (OnDragAction != null) OnDragAction(this, eventData);
		if (isDragging && sendHoverEvent) Hover();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!isDragging) return;
		isDragging = false;
		HoverOut();
		if (OnEndDragAction != null) OnEndDragAction(this, eventData);
		BackPosition();
	}

	// Ends a running drag (without OnEndDragAction) and glides the target home: OnTweenStartAction now,
	// OnTweenOverAction when it is there. While it is on its way, another call changes nothing.
	public void BackPosition()
	{
		if (isDragging) StopDragging();
		if (m_returning) return;
		EnsureTargets();
		if (!m_home.kept) m_home.Keep(dragTarget);
		m_returning = true;
		if (OnTweenStartAction != null) OnTweenStartAction(this);
		if (!m_returning) return;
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
		m_canDrag = true;
		if (OnTweenOverAction != null) OnTweenOverAction(this);
	}

	void OnDisable()
	{
		if (isDragging) StopDragging();
		if (m_returning && !gameObject.activeInHierarchy)
		{
			if (m_back != null) StopCoroutine(m_back);
			m_back = null;
			ArriveHome();
		}
	}

	void StopDragging()
	{
		isDragging = false;
		HoverOut();
	}

	void EnsureTargets()
	{
		if (dragTarget == null) dragTarget = transform;
		if (triggerPos == null) triggerPos = dragTarget;
	}


	void Follow(PointerEventData eventData)
	{
		Camera cam = Camera.main;
		if (cam == null || dragTarget == null) return;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
		dragTarget.position = new Vector3(world.x, world.y, dragTarget.position.z);
	}

	void Hover()
	{
		Transform trigger = triggerPos != null ? triggerPos : dragTarget;
		Collider2D[] hits = Physics2D.OverlapCircleAll(trigger.position, triggerRadius);
		if (hits.Length == 0)
		{
			HoverOut();
			return;
		}
		m_hovering = true;
		if (!string.IsNullOrEmpty(onHoverMethodName)) gameObject.SendMessage(onHoverMethodName, hits);
	}

	void HoverOut()
	{
		if (!m_hovering) return;
		m_hovering = false;
		if (!string.IsNullOrEmpty(onHoverOutMethodName)) gameObject.SendMessage(onHoverOutMethodName);
	}
}
