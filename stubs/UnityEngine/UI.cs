// Stand-in for UnityEngine.UI: the uGUI components the scripts touch, holding their state (nothing is drawn).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		public Image image
		{
			get { return (targetGraphic ?? GetComponent<Image>()) as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			// Ignores eventData and any CanvasGroup; Unity clicks only on the left button and not
			// under a CanvasGroup that blocks interaction.
			if (interactable && isActiveAndEnabled) onClick.Invoke();
		}
	}

	public sealed class CanvasScaler : UIBehaviour { }

	public sealed class RectMask2D : UIBehaviour { }
}

namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public sealed class Sprite : Object { }
}
