// Stand-in for the engine's UI module and events: texts, images, toggles, buttons and canvas groups keep the
// state the scripts set; a toggle change raises onValueChanged and a button press raises onClick. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_calls.Add(call); }
		public void Invoke() { foreach (UnityAction call in m_calls.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_calls.ToArray()) call(arg0); }
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public float fillAmount = 1f;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		/// <summary>Wired by the scene to the script method the button calls.</summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Behaviour
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_isOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary>A change raises onValueChanged, as a tap on the toggle does.</summary>
		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				if (m_isOn == value) return;
				m_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
