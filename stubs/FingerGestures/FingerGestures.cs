// Stand-in for the FingerGestures input library: a recognizer turns Input.touches into OnTap/OnSwipe messages.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down, UpperLeftDiagonal, UpperRightDiagonal, LowerRightDiagonal, LowerLeftDiagonal }

	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);
	public static event GlobalTouchFilterDelegate GlobalTouchFilter;

	static FingerGestures() { Engine.resetting += () => GlobalTouchFilter = null; }

	internal static bool Accepts(Touch t)
	{
		if (GlobalTouchFilter != null)
			foreach (GlobalTouchFilterDelegate f in GlobalTouchFilter.GetInvocationList())
				if (!f(t.fingerId, t.position))
					return false;
		return true;
	}
}

public class TapGesture
{
	public Vector2 Position;
}

public class SwipeGesture
{
	public FingerGestures.SwipeDirection Direction;
	public Vector2 Position, Move;
}

public class FingerGesturesRecognizer : MonoBehaviour
{
	static readonly FingerGestures.SwipeDirection[] s_Sectors = {
		FingerGestures.SwipeDirection.Right, FingerGestures.SwipeDirection.UpperRightDiagonal,
		FingerGestures.SwipeDirection.Up, FingerGestures.SwipeDirection.UpperLeftDiagonal,
		FingerGestures.SwipeDirection.Left, FingerGestures.SwipeDirection.LowerLeftDiagonal,
		FingerGestures.SwipeDirection.Down, FingerGestures.SwipeDirection.LowerRightDiagonal };

	[System.NonSerialized] Dictionary<int, Vector2> m_Starts = new Dictionary<int, Vector2>();
	[System.NonSerialized] HashSet<int> m_Swiped = new HashSet<int>();

	void Update()
	{
		foreach (Touch t in Input.touches)
		{
			if (!FingerGestures.Accepts(t))
				continue;
			int id = t.fingerId;
			if (t.phase == TouchPhase.Began)
			{
				m_Starts[id] = t.position;
				m_Swiped.Remove(id);
				continue;
			}
			Vector2 start;
			if (!m_Starts.TryGetValue(id, out start))
				continue;
			Vector2 move = t.position - start;
			bool ended = t.phase == TouchPhase.Ended;
			// A swipe needs only 50 pixels of travel from the start point, with none of the speed,
			// duration or straightness limits that the library's swipe recognizer applies.
			if ((ended || t.phase == TouchPhase.Moved) && move.magnitude >= 50f && m_Swiped.Add(id))
			{
				int sector = (Mathf.RoundToInt(Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg / 45f) + 8) % 8;
				SendMessage("OnSwipe", new SwipeGesture { Direction = s_Sectors[sector], Position = t.position, Move = move }, SendMessageOptions.DontRequireReceiver);
			}
			if (ended)
			{
				m_Starts.Remove(id);
				if (move.magnitude < 40f)
					SendMessage("OnTap", new TapGesture { Position = t.position }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
