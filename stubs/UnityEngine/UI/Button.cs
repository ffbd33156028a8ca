// Stand-in for Unity's UnityEngine.UI.Button: a click runs onClick (engine stand-in, see README).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// Ignores which button clicked; Unity needs the left one.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}
}
