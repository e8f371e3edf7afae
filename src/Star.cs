/*
 * Rocks the object with a repeating ping-pong rotation tween toward angle on the z axis, eased in
 * and out, over time seconds. OnEnable starts a fresh tween, and OnDisable completes and discards
 * it.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    public float angle;
    public float time;

    Transform m_Transform;
    GoTweenConfig m_TweenConfig;
    GoTween m_Tween;
    

	void Awake () 
    {
        m_Transform = GetComponent<Transform>();
        // Built once and reused for each tween that OnEnable starts.
        m_TweenConfig = new GoTweenConfig().rotation(Vector3.forward * angle).setEaseType(GoEaseType.ExpoInOut).setIterations(-1);
        m_TweenConfig.loopType = GoLoopType.PingPong;
	}
	
    void OnEnable()
    {
        if(m_Tween != null)
        {
            m_Tween.complete();
            m_Tween.destroy();
        }

        m_Tween = Go.to(m_Transform, time, m_TweenConfig);
    }

    void OnDisable()
    {
        if(m_Tween != null)
        {
            m_Tween.complete();
            m_Tween.destroy();
        }

        m_Tween = null;
    }
}
