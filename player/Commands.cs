/*
 * Turns text lines into actions for Engine: simulated touches, a key press, button clicks, dialog
 * answers, focus changes, waits, and a plain-text dump of the UI and game state. Run splits each
 * line into a command word and an optional argument, dispatches on the word, and returns false
 * when the command loop should stop. Touch and key commands step Engine frames themselves, so
 * their effects have been processed by the time Run returns. Screen reads private game fields
 * through Scenes.Get and the pool parent Scenes.s_Pools, so it needs the Game scene to have been
 * built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	static readonly Vector2 Centre = new Vector2(240, 400);

	public static bool Run(string line)
	{
		// Splits into at most two parts, so "wait 1.5" gives "wait" and "1.5", and everything
		// after the first space stays in the argument. A blank line gives no parts and counts as
		// "keep going".
		var w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		string a = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			// Invariant culture, so "0.5" parses the same under any system locale.
			case "wait": Engine.Wait(float.Parse(a, CultureInfo.InvariantCulture)); break;
			// A tap is two touches at one point, Began then Ended, and Touches gives the second a
			// tapCount of 1.
			case "tap": Touches(Centre, Centre); break;
			case "swipe":
				// Any argument other than "left", including none, swipes 60 units to the right.
				// The three points become Began at the centre, Moved to the end, and Ended at the
				// end.
				var end = Centre + new Vector2(a == "left" ? -60 : 60, 0);
				Touches(Centre, end, end);
				break;
			// One frame is run after the key so that the press gets processed.
			case "back": Engine.Key(KeyCode.Escape); Engine.Frame(); break;
			case "click": Click(a); break;
			case "answer": if (!AndroidDialogs.Answer(a)) Console.WriteLine("no dialog to answer " + a); break;
			// Any argument other than exactly "off" turns focus on, so a bare "focus" also does.
			case "focus": Engine.Focus(a != "off"); break;
			case "screen": Screen(); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + line); break;
		}
		// Even after a known command, the loop stops if Engine.quit was set while that command
		// ran.
		return !Engine.quit;
	}

	/// <summary>
	/// Each point is sent as one touch, followed by one frame. deltaPosition is measured from the
	/// previous point and is zero for the first point, because Math.Max(i - 1, 0) picks that point
	/// itself.
	/// </summary>
	static void Touches(params Vector2[] p)
	{
		for (int i = 0; i < p.Length; i++)
		{
			var phase = i == 0 ? TouchPhase.Began : i == p.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
			Engine.Touch(new Touch { position = p[i], deltaPosition = p[i] - p[Math.Max(i - 1, 0)], phase = phase, tapCount = p.Length == 2 && i == 1 ? 1 : 0 });
			Engine.Frame();
		}
	}

	static void Click(string name)
	{
		// Only a button that is enabled, interactable and raycastable through its CanvasGroups is
		// clicked. Among buttons that share a name, the first match found is the only one invoked.
		foreach (var b in UnityEngine.Object.FindObjectsOfType<Button>())
			if (b.name == name && b.enabled && b.interactable && CanvasGroup.Raycastable(b.transform))
			{
				b.onClick.Invoke();
				return;
			}
		Console.WriteLine("no active button " + name);
	}

	/// <summary>
	/// Prints one line per canvas, then a Monster line and a World line. It stops after the
	/// canvases when no monster exists.
	/// </summary>
	static void Screen()
	{
		foreach (var c in UnityEngine.Object.FindObjectsOfType<Canvas>())
		{
			var l = new List<string>();
			Walk(c.transform, l);
			Console.WriteLine(c.name + ": " + string.Join(", ", l));
		}
		var m = Monster.instance;
		if (!m) return;
		var f = new List<string> { "Monster: floor " + Scenes.Get(m, "m_LastCachedFloor"), "health " + Scenes.Get(m, "m_Health"), "coins " + Scenes.Get(m, "m_Coins"),
			"bank " + PlayerPrefs.GetInt("Coins"), "best " + PlayerPrefs.GetInt("MaxScore"), m.side + " y " + m.transform.position.y.ToString("F1", CultureInfo.InvariantCulture) };
		var mesh = m.GetComponentsInChildren<MonsterMesh>();
		// Takes the last MonsterMesh in the child list and strips "(Clone)", so the line shows the
		// prefab id.
		f.Add("mesh " + mesh[mesh.Length - 1].name.Replace("(Clone)", ""));
		foreach (var k in new[] { "m_Dead", "m_Ready" })
			if ((bool)Scenes.Get(m, k)) f.Add(k.Substring(2).ToLower());
		if (((Component)Scenes.Get(m, "m_Crown")).gameObject.activeInHierarchy) f.Add("crown");
		var ifc = UnityEngine.Object.FindObjectOfType<Interface>();
		if (ifc && ((GameObject)Scenes.Get(ifc, "m_Confetti")).activeInHierarchy) f.Add("confetti");
		var st = UnityEngine.Object.FindObjectOfType<Settings>();
		if (st && (bool)Scenes.Get(st, "m_Paused")) f.Add("paused");
		if (AudioListener.pause) f.Add("muted");
		Console.WriteLine(string.Join(", ", f));
		var cam = Camera.main;
		var w = new List<string> { "World: camera " + cam.transform.position, "sky " + cam.backgroundColor };
		foreach (var b in cam.GetComponents<MonoBehaviour>())
			if (b.enabled && b.GetType().Name.StartsWith("Filter")) w.Add(b.GetType().Name);
		// Active children of Building are expected to be named with a leading number and a space.
		// For example, active "3 Floor" and "4 Street" give "chunks 3..4". With none active, the
		// line shows int.MaxValue..-1.
		int lo = int.MaxValue, hi = -1;
		foreach (Transform t in Building.instance.transform)
			if (t.gameObject.activeSelf)
			{
				int n = int.Parse(t.name.Split(' ')[0]);
				lo = Math.Min(lo, n);
				hi = Math.Max(hi, n);
			}
		w.Add("chunks " + lo + ".." + hi);
		foreach (var s in UnityEngine.Object.FindObjectsOfType<CartelObject>())
		{
			var d = s.transform.position - m.transform.position;
			// Objects more than 1 unit below the monster are skipped. The side comes from the
			// object's world x, e.g. a sign at x 1.5 and 2.2 above prints "sign R+2.2".
			if (d.y > -1) w.Add((s is Hammer ? "hammer " : "sign ") + (d.x + m.transform.position.x < 0 ? "L+" : "R+") + d.y.ToString("F1", CultureInfo.InvariantCulture));
		}
		// Counts active objects per pool and lists only pools that have any.
		foreach (Transform p in Scenes.s_Pools)
		{
			int n = 0;
			foreach (Transform o in p) if (o.gameObject.activeSelf) n++;
			if (n > 0) w.Add(p.name + " " + n);
		}
		Console.WriteLine(string.Join(", ", w));
	}

	/// <summary>
	/// Depth-first, but only into active children; the starting object is read whatever its state.
	/// A button shows as "[name]", or "[name x]" when not interactable. A slider shows its rounded
	/// value over its max.
	/// </summary>
	static void Walk(Transform t, List<string> l)
	{
		var g = t.gameObject;
		var x = g.GetComponent<Text>();
		if (x && x.enabled) l.Add(g.name + ": " + x.text);
		var b = g.GetComponent<Button>();
		if (b) l.Add("[" + g.name + (b.interactable ? "]" : " x]"));
		var s = g.GetComponent<Slider>();
		if (s) l.Add(g.name + ": " + Mathf.RoundToInt(s.value) + "/" + s.maxValue);
		var i = g.GetComponent<Image>();
		if (i && i.sprite && !b) l.Add(g.name + "(" + i.sprite.name + ")");
		else if (b && i.sprite) l[l.Count - 1] += "(" + i.sprite.name + ")";
		var a = g.GetComponent<Animator>();
		if (a && a.GetBool("Open")) l.Add(g.name + "(open)");
		foreach (Transform c in t)
			if (c.gameObject.activeSelf) Walk(c, l);
	}
}
