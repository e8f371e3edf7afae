/*
 * Holds the game's pause flag and turns finger gestures into monster actions: a tap punches, and
 * left or right swipes swap sides. Update applies a change of pause to time scale and audio volume
 * only when the flag differs from the last applied value. While this component is enabled, a
 * global touch filter drops touches that are over UI elements.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
    /// <summary>
    /// Set in Awake with no duplicate check, so the last Settings to wake is the one that other
    /// code sees.
    /// </summary>
    internal static Settings s_Instance;

    internal bool m_Paused;
    /// <summary>
    /// Starts false like m_Paused, so nothing is applied until the pause flag first changes.
    /// </summary>
    bool m_LastPaused;

    void Awake()
    {
        s_Instance = this;
        Application.targetFrameRate = 60;
    }

    void OnEnable()
    {
        FingerGestures.GlobalTouchFilter += GlobalTouchFilter;
    }

    void OnDisable()
    {
        FingerGestures.GlobalTouchFilter -= GlobalTouchFilter;
    }

    bool GlobalTouchFilter(int fingerIndex, Vector2 position)
    {
        // returns false if the finger is currently over a GUI item
        return !(UnityEngine.EventSystems.EventSystem.current && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerIndex));
    }

    void OnTap(TapGesture gesture)
    {
        Monster.instance.Punch();
    }

    void OnSwipe(SwipeGesture gesture)
    {
        ProcessMove(gesture.Direction);
    }

    void ProcessMove(FingerGestures.SwipeDirection direction)
    {
        // Swipes are ignored while paused, and purely up or down swipes match neither branch
        // below.
        if (m_Paused)
        {
            return;
        }
      

        // Move Player
        if (direction == FingerGestures.SwipeDirection.Left
            || direction == FingerGestures.SwipeDirection.LowerLeftDiagonal
            || direction == FingerGestures.SwipeDirection.UpperLeftDiagonal)
        {
            Monster.instance.Swap(Side.Left);
        }
        else if (direction == FingerGestures.SwipeDirection.Right
                    || direction == FingerGestures.SwipeDirection.LowerRightDiagonal
                    || direction == FingerGestures.SwipeDirection.UpperRightDiagonal)
        {
            Monster.instance.Swap(Side.Right);
        }
    }

	void Update () {
	    if(m_LastPaused != m_Paused)
        {
            Time.timeScale = m_Paused ? 0f : 1f;
            AudioListener.volume = m_Paused ? 0f : 1f;

            m_LastPaused = m_Paused;
        }

        if(m_Paused)
        {
            return;
        }
	}
}
