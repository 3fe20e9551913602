// Stand-in for the Unity engine's UI and events (a host, not rebuilt): buttons, texts, images and scroll views keep the state the host shows.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}
		public void RemoveAllListeners() {
			listeners.Clear();
		}
		public void Invoke() {
			foreach(UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent {}

		// Listeners added at run time belong to this button alone, so a copy starts with none.
		[field: NonSerialized]
		public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
	}

	public class Scrollbar : Selectable {
		float position;

		// The handle's place, from 0 to 1.
		public float value {
			get { return position; }
			set { position = Math.Clamp(value, 0f, 1f); }
		}
	}

	public class ScrollRect : Behaviour {
		public Scrollbar verticalScrollbar;
	}
}
