// Stand-in for Unity's UI: Canvas, CanvasGroup, UnityEngine.UI widgets, UnityEngine.Events and the EventSystem. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }
	public sealed class CanvasGroup : Component { public bool blocksRaycasts = true; }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { m_Listeners.Add(a); }
		public void Invoke() { foreach (var a in m_Listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class Image : Graphic { public Sprite sprite; }
	public class Text : Graphic { public string text = ""; public Font font; }
	public struct SpriteState { public Sprite pressedSprite; }
	public class Selectable : Behaviour { public bool interactable = true; public SpriteState spriteState; }
	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	public class Slider : Selectable
	{
		float m_Value;
		public float minValue, maxValue = 1f;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		void OnEnable() { current = this; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
