// Stand-in for Unity's UI: Canvas, CanvasGroup, UnityEngine.UI widgets, UnityEngine.Events and the EventSystem. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }
	public sealed class CanvasGroup : Component
	{
		public bool blocksRaycasts = true;

		// False when a group on t or above it lets raycasts through what it holds.
		internal static bool Raycastable(Transform t)
		{
			for (; t; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g && !g.blocksRaycasts) return false;
			}
			return true;
		}
	}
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
	public class Graphic : Behaviour { public Color color = Color.white; public bool raycastTarget = true; }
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

		// Nothing is laid out: only a graphic that stretches over its parent at each level up to its canvas covers a point, and then it covers every point.
		public bool IsPointerOverGameObject(int pointerId)
		{
			foreach (var g in Engine.Live<UI.Graphic>())
				if (g.raycastTarget && CanvasGroup.Raycastable(g.transform) && Covers(g.transform))
					return true;
			return false;
		}

		static bool Covers(Transform t)
		{
			for (; t; t = t.parent)
			{
				var c = t.GetComponent<Canvas>();
				if (c) return c.enabled;
				var r = t as RectTransform;
				if (r == null || (Vector3)r.anchorMin != Vector3.zero || (Vector3)r.anchorMax != new Vector3(1, 1)) return false;
			}
			return false;
		}
	}
}
