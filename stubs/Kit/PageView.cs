// Stand-in for the drag-and-paint kit's PageView (written from its callers), see README.
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

// A paged container: a horizontal swipe moves `content` with the pointer; on release it slides to the next or the
// previous page if the swipe went over a fifth of a page, else back to the page it was on. The pages are the
// children of `content`, `pageWidth` apart (the view's own width when not set). Tools in it forward the swipes they
// don't use.
public class PageView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	const float SlideTime = 0.3f;

	public RectTransform content;
	public float pageWidth;
	public int currentPage;

	bool m_dragging;
	float m_startX;
	Tween m_slide;

	float PageWidth
	{
		get
		{
			if (pageWidth > 0) return pageWidth;
			RectTransform rt = transform as RectTransform;
			return rt != null ? rt.rect.width : 0;
		}
	}

	int PageCount { get { return content != null ? Mathf.Max(1, content.childCount) : 1; } }

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (content == null) return;
		StopSlide();
		m_dragging = true;
		m_startX = content.localPosition.x;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!m_dragging) return;
		Vector3 p = content.localPosition;
		content.localPosition = new Vector3(p.x + ToLocal(eventData.delta.x), p.y, p.z);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!m_dragging) return;
		m_dragging = false;
		float moved = content.localPosition.x - m_startX;
		int page = currentPage;
		if (moved < -PageWidth / 5) page++;
		else if (moved > PageWidth / 5) page--;
		GotoPage(page, true);
	}

	public void GotoPage(int page, bool anim)
	{
		currentPage = Mathf.Clamp(page, 0, PageCount - 1);
		if (content == null) return;
		StopSlide();
		float x = -currentPage * PageWidth;
		if (anim)
		{
			m_slide = content.DOLocalMoveX(x, SlideTime);
		}
		else
		{
			Vector3 p = content.localPosition;
			content.localPosition = new Vector3(x, p.y, p.z);
		}
	}

	void StopSlide()
	{
		if (m_slide != null) m_slide.Kill();
		m_slide = null;
	}

	// screen pixels to the content's local units
	float ToLocal(float pixels)
	{
		Camera cam = Camera.main;
		float world = cam != null ? cam.ScreenToWorldPoint(new Vector3(pixels, 0, 0)).x - cam.ScreenToWorldPoint(Vector3.zero).x : pixels * 0.01f;
		float scale = content.parent != null ? content.parent.lossyScale.x : 1;
		return scale != 0 ? world / scale : world;
	}
}
