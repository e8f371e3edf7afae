// Stand-in for the Unity engine's player loop: lifecycle messages, frame loop, coroutines, Invoke, Instantiate's clone and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Invocation> s_Invokes = new List<Invocation>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<Object> s_Doomed = new List<Object>();
		static List<KeyValuePair<object, bool>> s_Loads = new List<KeyValuePair<object, bool>>();
		static Dictionary<string, KeyValuePair<int, Action>> s_Scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		internal static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static List<Component> s_Pending;
		static float s_FixedTime;
		static List<Touch> s_NextTouches = new List<Touch>();
		static HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static Dictionary<Type, PropertyInfo> s_EnabledProps = new Dictionary<Type, PropertyInfo>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static event Action resetting;
		public static bool quit;
		public static string prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "player.prefs";

		internal class Invocation { internal MonoBehaviour m_Owner; internal string m_Method; internal float m_Time; }

		public static void Reset()
		{
			foreach (var g in s_Objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			s_Objects.Clear(); s_Invokes.Clear(); s_Coroutines.Clear(); s_Doomed.Clear(); s_Loads.Clear();
			s_Scenes.Clear(); s_Resources.Clear(); s_NextTouches.Clear(); s_NextKeys.Clear();
			Time.Reset(); Input.s_Touches = new Touch[0]; Input.s_Keys.Clear();
			quit = false; s_FixedTime = 0; Application.loadedLevel = -1;
			if (resetting != null) resetting();
		}

		public static void RegisterScene(string name, int buildIndex, Action build) { s_Scenes[name] = new KeyValuePair<int, Action>(buildIndex, build); }
		public static void RegisterResource(string path, Object asset) { s_Resources[path] = asset; }
		public static void MakePrefab(GameObject go) { go.m_Prefab = true; Refresh(go); }
		public static void Touch(params Touch[] touches) { s_NextTouches.AddRange(touches); }
		public static void Key(KeyCode key) { s_NextKeys.Add(key); }
		public static void Focus(bool focused) { foreach (var c in Live<Component>()) Send(c, "OnApplicationFocus", focused); }
		/// <summary>
		/// Waits by frame count, seconds times 60 rounded, and each frame advances timeScale/60 of
		/// game time, so at timeScale 0.5 Wait(1) moves Time.time by only 0.5 s; Unity measures
		/// real elapsed time instead.
		/// </summary>
		public static void Wait(float seconds) { for (int i = Mathf.RoundToInt(seconds * 60f); i > 0 && !quit; i--) Frame(); }

		public static void Frame()
		{
			float dt = Time.timeScale / 60f;
			Time.Advance(dt);
			// Touches and keys given through Touch and Key show only in the next frame; unlike a
			// device, a held finger is not carried over, so each phase must be injected for each
			// frame.
			Input.s_Touches = s_NextTouches.ToArray(); s_NextTouches.Clear();
			Input.s_Keys = new HashSet<KeyCode>(s_NextKeys); s_NextKeys.Clear();
			for (s_FixedTime += dt; s_FixedTime >= Time.fixedDeltaTime; s_FixedTime -= Time.fixedDeltaTime)
			{
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			foreach (var c in Live<Component>()) if (!c.m_Started && IsLive(c)) { c.m_Started = true; Send(c, "Start"); }
			Broadcast("Update");
			Resume(false);
			foreach (var i in s_Invokes.ToArray())
				if (Time.time >= i.m_Time) { s_Invokes.Remove(i); if (i.m_Owner) Send(i.m_Owner, i.m_Method); }
			Broadcast("LateUpdate");
			Resume(true);
			foreach (var o in s_Doomed.ToArray()) DestroyNow(o);
			s_Doomed.Clear();
			var loads = s_Loads.ToArray(); s_Loads.Clear();
			foreach (var l in loads) Load(l.Key, l.Value);
		}

		static void Broadcast(string message)
		{
			foreach (var c in Live<Component>()) if (c.m_Started && IsLive(c)) Send(c, message);
		}
		static bool IsLive(Component c) { return !c.m_Destroyed && c.m_Enabled && c.m_GameObject.activeInHierarchy; }

		internal static List<T> Live<T>()
		{
			var r = new List<T>();
			foreach (var g in s_Objects.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.m_Components) if (c is T && !c.m_Destroyed && c.IsOn) r.Add((T)(object)c);
			return r;
		}

		internal static void Walk(Transform t, Action<GameObject> f)
		{
			f(t.gameObject);
			foreach (var c in t.m_Children.ToArray()) Walk(c, f);
		}

		internal static void Register(GameObject g) { s_Objects.Add(g); }

		internal static void Added(Component c)
		{
			if (s_Pending != null) s_Pending.Add(c); else Activate(c);
		}

		internal static void Refresh(GameObject g)
		{
			if (s_Pending != null || !g) return;
			Walk(g.transform, x => { foreach (var c in x.m_Components.ToArray()) Activate(c); });
		}

		static void Activate(Component c)
		{
			if (c.m_Destroyed || c is Transform) return;
			bool act = c.m_GameObject.activeInHierarchy;
			if (act && !c.m_Awoken) { c.m_Awoken = true; Send(c, "Awake"); act = c.m_GameObject.activeInHierarchy; }
			bool on = act && c.m_Awoken && !c.m_Destroyed && c.IsOn;
			if (on && !c.m_Enabled) { c.m_Enabled = true; Send(c, "OnEnable"); }
			else if (!on && c.m_Enabled)
			{
				c.m_Enabled = false;
				if (!act) StopCoroutines(c as MonoBehaviour);
				Send(c, "OnDisable");
			}
		}

		internal static PropertyInfo EnabledProperty(Type t)
		{
			PropertyInfo p;
			if (!s_EnabledProps.TryGetValue(t, out p))
				s_EnabledProps[t] = p = t.GetProperty("enabled", BindingFlags.Instance | BindingFlags.Public, null, typeof(bool), Type.EmptyTypes, null);
			return p;
		}

		internal static MethodInfo Message(Type type, string name, object value)
		{
			string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (var t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (var m in t.GetMethods(All))
				{
					if (m.Name != name) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0 || ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						if (found == null || ps.Length == 1 && value != null) found = m;
					}
				}
			return s_Methods[key] = found;
		}

		internal static void Send(Component c, string name, object value = null)
		{
			var m = Message(c.GetType(), name, value);
			if (m != null) Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
		}

		internal static void Destroy(Object o) { if (o && !s_Doomed.Contains(o)) s_Doomed.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			var g = o as GameObject;
			var c = o as Component;
			if (g == null && c == null) { o.m_Destroyed = true; return; }
			if (c is Transform) g = c.gameObject;
			if (g != null)
			{
				var all = new List<GameObject>();
				Walk(g.transform, all.Add);
				foreach (var x in all) foreach (var k in x.m_Components.ToArray()) Disable(k);
				foreach (var x in all) foreach (var k in x.m_Components.ToArray()) { if (k.m_Awoken) Send(k, "OnDestroy"); k.m_Destroyed = true; }
				foreach (var x in all) { x.m_Destroyed = true; s_Objects.Remove(x); }
				var p = g.transform.m_Parent;
				if (p != null) p.m_Children.Remove(g.transform);
			}
			else
			{
				Disable(c);
				if (c.m_Awoken) Send(c, "OnDestroy");
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
		}

		static void Disable(Component k)
		{
			StopCoroutines(k as MonoBehaviour);
			if (k.m_Enabled) { k.m_Enabled = false; Send(k, "OnDisable"); }
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			Step(co);
			if (!co.m_Done) s_Coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (co.m_Stack.Count > 0)
			{
				var top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e.ToString()); break; }
				if (!more) { co.m_Stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
				co.m_Wait = y;
				co.m_Until = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).m_Seconds : Time.frameCount;
				return;
			}
			co.m_Done = true;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (var co in s_Coroutines.ToArray())
			{
				if (co.m_Done || !co.m_Owner) { s_Coroutines.Remove(co); continue; }
				var w = co.m_Wait;
				// yield null resumes in the next frame after Update, and WaitForEndOfFrame resumes
				// after LateUpdate rather than after rendering as in Unity, since nothing is
				// rendered here.
				bool go = endOfFrame ? w is WaitForEndOfFrame
					: w is WaitForSeconds ? Time.time >= co.m_Until
					: w is Coroutine ? ((Coroutine)w).m_Done
					: !(w is WaitForEndOfFrame) && co.m_Until < Time.frameCount;
				if (go) Step(co);
				if (co.m_Done) s_Coroutines.Remove(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (owner == null) return;
			foreach (var co in s_Coroutines) if (co.m_Owner == owner) co.m_Done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			s_Invokes.Add(new Invocation { m_Owner = owner, m_Method = method, m_Time = Time.time + time });
		}

		// Scenes
		internal static void QueueLoad(object scene, bool additive) { s_Loads.Add(new KeyValuePair<object, bool>(scene, additive)); }

		static void Load(object scene, bool additive)
		{
			KeyValuePair<int, Action> s = default(KeyValuePair<int, Action>);
			string name = null;
			foreach (var kv in s_Scenes)
				if (kv.Key.Equals(scene) || scene is int && kv.Value.Key == (int)scene) { s = kv.Value; name = kv.Key; }
			if (name == null) { Debug.LogError("Scene " + scene + " is not registered"); return; }
			if (!additive)
				foreach (var g in s_Objects.ToArray())
					if (g.transform.parent == null && !g.m_Keep && !g.m_Prefab) DestroyNow(g);
			Application.loadedLevel = s.Key;
			s_Pending = new List<Component>();
			var pending = s_Pending;
			try { s.Value(); }
			finally { s_Pending = null; }
			foreach (var c in pending) Activate(c);
		}

		// Instantiate
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var clone = CloneTree(src.transform, null, map);
			foreach (var kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, true);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			var added = new List<Component>();
			Walk(clone.transform, g => added.AddRange(g.m_Components));
			foreach (var c in added) Added(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(Transform t, Transform parent, Dictionary<object, object> map)
		{
			var g0 = t.gameObject;
			var g = new GameObject(parent == null ? g0.name + "(Clone)" : g0.name, t is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			g.m_ActiveSelf = g0.m_ActiveSelf; g.tag = g0.tag; g.layer = g0.layer;
			map[g0] = g; map[t] = g.transform;
			var n = g.transform;
			n.localPosition = t.localPosition; n.localRotation = t.localRotation; n.localScale = t.localScale;
			if (parent != null) { n.m_Parent = parent; parent.m_Children.Add(n); }
			for (int i = 1; i < g0.m_Components.Count; i++)
			{
				var c = (Component)Activator.CreateInstance(g0.m_Components[i].GetType(), true);
				g.Attach(c);
				map[g0.m_Components[i]] = c;
			}
			foreach (var child in t.m_Children) CloneTree(child, n, map);
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool component)
		{
			var engine = typeof(Object).Assembly;
			for (var t = src.GetType(); t != null && t != typeof(Component) && t.Assembly != typeof(object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(All))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!(component && t.Assembly == engine) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			var a = v as Array;
			if (a != null)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(CopyValue(x, map));
				return l;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Object).Assembly && !(v is IEnumerable))
			{
				var n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map, false);
				return n;
			}
			// Any other reference type, such as a public Dictionary or HashSet field, is shared by
			// the clone and the original, where Unity's Instantiate leaves fields it cannot
			// serialize at their initial value.
			return v;
		}
	}
}
