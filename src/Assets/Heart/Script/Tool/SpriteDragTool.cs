/*
 * Adds feedback to a SpriteDrag. On drag start it swaps the target's sprite for usedSprite, plays
 * particles and sounds, and toggles the tip objects. On drag end it restores the sprite and stops
 * them. Each drag update can clamp the target inside dragZone's bounds, and raises onDragMove when
 * the target has moved far enough since the previous update.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpriteDragTool : MonoBehaviour
{
	#region Variables

	protected SpriteDrag m_drag;
	public Sprite usedSprite;

	public string beginDragSoundPath;
	public string draggingSoundPath;
	public string hoverSoundPath;
	public string startDragSoundTipPath;

	public ParticleSystem dragingParticle;
	public Transform tips;
	public Transform draggingTips;

	[Header("Drager Settting")]
	public Collider2D dragZone;

	Vector2 m_dragPos;

	Sprite m_defaultSprite;
	SpriteRenderer m_sr;

	[SerializeField]
	protected UnityEvent m_onDragMove = new UnityEvent();
	public UnityEvent onDragMove { get { return m_onDragMove; } }

	public float moveDistance = 0.02f;
	#endregion
	#region Methods
	protected virtual void Start()
	{
		m_drag = GetComponent<SpriteDrag>();
		m_drag.OnBeginDragAction += OnBeginDragAction;
		m_drag.OnEndDragAction += OnEndDragAction;
		m_drag.OnDragAction += OnDragAction;
	}

	protected virtual void OnDragAction(SpriteDrag drag)
	{
		if (dragZone)
		{
			Vector3 pos = m_drag.dragTarget.position;
			Bounds bound = dragZone.bounds;
			// Only x and y are clamped to the zone's axis-aligned bounds; z is kept.
			pos.x = Mathf.Clamp(pos.x, bound.min.x, bound.max.x);
			pos.y = Mathf.Clamp(pos.y, bound.min.y, bound.max.y);
			m_drag.dragTarget.position = pos;
		}
		Vector2 posDrag = m_drag.dragTarget.position;
		// m_dragPos is refreshed on every update, so this measures movement per update. With
		// moveDistance 0.02, a target moving 0.01 per update never raises onDragMove, however far
		// it travels.
		if (Vector2.Distance(posDrag, m_dragPos) > moveDistance) {
			m_onDragMove.Invoke ();
		}
		m_dragPos = posDrag;
	}

	protected virtual void OnBeginDragAction(SpriteDrag drag)
	{
		// The sprite in place at drag start is saved each time, so a sprite changed between drags
		// is the one restored.
		m_sr = m_drag.dragTarget.GetComponent<SpriteRenderer>();
		if (m_sr)
		{
			m_defaultSprite = m_sr.sprite;
		}
		if (usedSprite && m_sr)
		{
			m_sr.sprite = usedSprite;
		}
		if (dragingParticle)
		{
			dragingParticle.Play();
		}
		if (draggingTips)
		{
			draggingTips.gameObject.SetActive(true);
		}
		if (tips)
		{
			tips.gameObject.SetActive(false);
		}
		if (!string.IsNullOrEmpty(beginDragSoundPath))
		{
			AudioManager.Instance.PlaySoundEffect(beginDragSoundPath);
		}
		if (!string.IsNullOrEmpty(draggingSoundPath))
		{
			AudioManager.Instance.PlayMusic(draggingSoundPath);
		}

		if (!string.IsNullOrEmpty(startDragSoundTipPath))
		{
			AudioManager.Instance.PlayMusic(startDragSoundTipPath, 1, false);
		}
		// Seeds the movement baseline so the first drag update compares against the start
		// position.
		m_dragPos = m_drag.dragTarget.position;
	}

	protected virtual void OnEndDragAction(SpriteDrag drag)
	{
		// The sprite is restored only when usedSprite was swapped in.
		if (usedSprite && m_sr)
		{
			m_sr.sprite = m_defaultSprite;
		}

		if (dragingParticle)
		{
			dragingParticle.Stop();
		}
		if (draggingTips)
		{
			draggingTips.gameObject.SetActive(false);
		}
		if (!string.IsNullOrEmpty(hoverSoundPath))
		{
			AudioManager.Instance.StopMusicByPath(hoverSoundPath);
		}
		if (!string.IsNullOrEmpty(draggingSoundPath))
		{
			AudioManager.Instance.StopMusicByPath(draggingSoundPath);
		}

	}

	void OnDisable()
	{
		// Disabling the tool runs the end-of-drag cleanup with a null drag, which that method does
		// not read.
		OnEndDragAction(null);
	}
	#endregion
}
