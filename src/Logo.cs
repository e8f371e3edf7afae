/*
 * Gives the logo object hooks that show the menu buttons, make the monster jump, and shake
 * m_TweenTarget with one reused config. Only the latest shake tween is tracked; an earlier one is
 * completed and destroyed before a new one starts.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    [SerializeField] private Transform m_TweenTarget;

    private GoTweenConfig m_TweenConfig;
    private GoTween m_LastTween;

    void Awake( )
    {
        // Shakes position by 0.15 units on each axis.
        m_TweenConfig = new GoTweenConfig().shake(new Vector3(0.15f, 0.15f, 0.15f), GoShakeType.Position, 1, false);
    }

    public void ShowButtons( )
    {
        Interface.s_Instance.ShowMenuButtons();
    }

    public void JumpToBuilding( )
    {
        Singleton<Monster>.instance.JumpToBuilding();
    }

    public void Shake( )
    {
        if (m_LastTween != null)
        {
            m_LastTween.complete();
            m_LastTween.destroy();
        }
        m_LastTween = Go.to(m_TweenTarget, 0.2f, m_TweenConfig);
    }

    void OnDestroy( )
    {
        if (m_LastTween != null)
        {
            m_LastTween.complete();
            m_LastTween.destroy();
        }
        m_LastTween = null;
    }
}
