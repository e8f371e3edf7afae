// Stand-in for the GoKit tweening library: Go.to runs tweens of a Transform on a hidden runner's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three ease types exist here, and GoTweenConfig has only positionPath, rotation and shake
/// properties, where GoKit offers many more of each.
/// </summary>
public enum GoEaseType { Linear, SineOut, ExpoInOut }
public enum GoLoopType { RestartFromBeginning, PingPong }
public enum GoShakeType { Position }
public enum GoLookAtType { None }

public class GoSpline
{
	Vector3[] m_Nodes;
	bool m_Straight;

	public GoSpline(Vector3[] nodes, bool useStraightLines)
	{
		m_Nodes = nodes;
		m_Straight = useStraightLines;
	}

	internal Vector3 getPointOnPath(float t)
	{
		int last = m_Nodes.Length - 1;
		float f = Mathf.Clamp01(t) * last;
		int i = Mathf.Min((int)f, last - 1);
		f -= i;
		Vector3 p1 = m_Nodes[i], p2 = m_Nodes[i + 1];
		if (m_Straight)
			return p1 + (p2 - p1) * f;
		Vector3 p0 = m_Nodes[Mathf.Max(i - 1, 0)], p3 = m_Nodes[Mathf.Min(i + 2, last)];
		return ((p1 * 2f) + (p2 - p0) * f + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (f * f) + (p1 * 3f - p0 - p2 * 3f + p3) * (f * f * f)) * 0.5f;
	}
}

public class GoTweenConfig
{
	internal List<Func<Transform, Action<float>>> m_Props = new List<Func<Transform, Action<float>>>();
	internal float m_Delay;
	internal int m_Iterations = 1;
	internal GoEaseType m_Ease;
	internal Action<AbstractGoTween> m_OnComplete;
	public GoLoopType loopType;

	public GoTweenConfig setDelay(float delay) { m_Delay = delay; return this; }
	public GoTweenConfig setIterations(int iterations) { m_Iterations = iterations; return this; }
	public GoTweenConfig setEaseType(GoEaseType ease) { m_Ease = ease; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> action) { m_OnComplete += action; return this; }

	public GoTweenConfig positionPath(GoSpline path, bool isRelative, GoLookAtType lookAtType, Transform lookTarget)
	{
		// lookAtType and lookTarget are ignored and GoLookAtType holds only None, so the target is
		// never turned along the path as GoKit's other look-at types would turn it.
		m_Props.Add(tr => { Vector3 o = isRelative ? tr.position : Vector3.zero; return t => tr.position = o + path.getPointOnPath(t); });
		return this;
	}

	public GoTweenConfig rotation(Vector3 endValue)
	{
		m_Props.Add(tr => { Vector3 s = tr.localEulerAngles; return t => tr.localEulerAngles = s + (endValue - s) * t; });
		return this;
	}

	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod, bool useLocalProperties)
	{
		m_Props.Add(tr =>
		{
			Vector3 s = useLocalProperties ? tr.localPosition : tr.position;
			return t =>
			{
				if (t < 1f && Time.frameCount % frameMod != 0)
					return;
				Vector3 p = s + Vector3.Scale(UnityEngine.Random.insideUnitSphere, shakeMagnitude) * (1f - t);
				if (useLocalProperties) tr.localPosition = p; else tr.position = p;
			};
		});
		return this;
	}
}

public abstract class AbstractGoTween
{
	public abstract void complete();
	public abstract void destroy();
}

public class GoTween : AbstractGoTween
{
	Transform m_Target;
	float m_Duration, m_Time;
	GoTweenConfig m_Config;
	List<Action<float>> m_Props = new List<Action<float>>();
	internal bool m_Done;

	internal GoTween(Transform target, float duration, GoTweenConfig config)
	{
		m_Target = target;
		m_Duration = duration;
		m_Config = config;
		foreach (var p in config.m_Props)
			m_Props.Add(p(target));
	}

	internal void tick(float dt)
	{
		if (!m_Target)
		{
			m_Done = true;
			return;
		}
		if (dt <= 0f)
			return;
		m_Time += dt;
		float t = m_Time - m_Config.m_Delay;
		if (t < 0f)
			return;
		int it = (int)(t / m_Duration);
		if (m_Config.m_Iterations >= 0 && it >= m_Config.m_Iterations)
			complete();
		else
			apply(it, t / m_Duration - it);
	}

	void apply(int iteration, float f)
	{
		if (m_Config.loopType == GoLoopType.PingPong && iteration % 2 == 1)
			f = 1f - f;
		switch (m_Config.m_Ease)
		{
			case GoEaseType.SineOut: f = Mathf.Sin(f * Mathf.PI / 2f); break;
			case GoEaseType.ExpoInOut:
				if (f > 0f && f < 1f)
					f = f < 0.5f ? Mathf.Pow(2f, 20f * f - 10f) / 2f : 1f - Mathf.Pow(2f, -20f * f + 10f) / 2f;
				break;
		}
		foreach (var p in m_Props)
			p(f);
	}

	// An endless PingPong ends where it started.
	public override void complete()
	{
		if (m_Done)
			return;
		m_Done = true;
		int n = m_Config.m_Iterations;
		if (m_Target)
			apply(n > 0 ? n - 1 : (int)m_Config.loopType, 1f);
		if (m_Config.m_OnComplete != null)
			m_Config.m_OnComplete(this);
	}

	public override void destroy() { m_Done = true; }
}

public static class Go
{
	class Runner : MonoBehaviour
	{
		void Update()
		{
			foreach (var t in s_Tweens.ToArray())
				if (!t.m_Done)
					t.tick(Time.deltaTime);
			s_Tweens.RemoveAll(t => t.m_Done);
		}
	}

	static List<GoTween> s_Tweens = new List<GoTween>();
	static Runner s_Runner;

	static Go() { Engine.resetting += () => s_Tweens.Clear(); }

	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		if (!s_Runner)
		{
			var go = new GameObject("GoKit");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Runner = go.AddComponent<Runner>();
		}
		var tween = new GoTween(target, duration, config);
		s_Tweens.Add(tween);
		return tween;
	}
}
