/*
 * A UI click first runs the button's own listeners and then asks the SDK's more-games screen to
 * show.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// The SDK's more-games button.
public class MoreGameButton : MonoBehaviour, IPointerClickHandler
{
	public UnityEvent OnMouseClick = new UnityEvent();

	public void OnPointerClick(PointerEventData eventData)
	{
		OnMouseClick.Invoke();
		PluginManager.Instance.moreGame.show(1);
	}
}
