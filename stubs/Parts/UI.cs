// Part of the plain Unity stand-in: Unity UI (UnityEngine.UI) and its event system (UnityEngine.EventSystems).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
		public float planeDistance = 100;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool on;

		public bool isOn
		{
			get => on;
			set { if (on == value) return; on = value; onValueChanged.Invoke(on); }
		}
	}

	public class Slider : Selectable
	{
		public float maxValue = 1;
		[SerializeField] float current;

		public float value { get => current; set => current = Mathf.Clamp(value, 0, maxValue); }
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		public static EventSystem current => systems.Count > 0 ? systems[0] : null;
		public GameObject currentSelectedGameObject { get; private set; }

		void OnEnable() => systems.Add(this);
		void OnDisable() => systems.Remove(this);

		int pushed;

		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

		// The input module: Submit clicks the selected button; a push of the arrows or the stick selects the next
		// (right, down) or previous (left, up) active, interactable selectable beside it, in the order of their parent.
		void Update()
		{
			var selected = currentSelectedGameObject != null ? currentSelectedGameObject.GetComponent<UI.Selectable>() : null;
			if (this != current || selected == null) return;
			if (Input.GetButtonDown("Submit") && selected is UI.Button button && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
			float move = Input.GetAxis("Horizontal") - Input.GetAxis("Vertical");
			int push = move > 0.5f ? 1 : move < -0.5f ? -1 : 0;
			if (push != 0 && push != pushed && selected.transform.parent != null)
			{
				var beside = new List<UI.Selectable>();
				foreach (Transform child in selected.transform.parent)
				{
					var s = child.GetComponent<UI.Selectable>();
					if (s != null && (s == selected || s.isActiveAndEnabled && s.interactable)) beside.Add(s);
				}
				int i = beside.IndexOf(selected) + push;
				if (i >= 0 && i < beside.Count) currentSelectedGameObject = beside[i].gameObject;
			}
			pushed = push;
		}
		// No real pointer hits UI in the stand-in.
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int pointerId) => false;

		internal static void Reset() => systems.Clear();
	}
}
