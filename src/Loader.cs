/*
 * Boots play by signing in through SocialManager when one exists, then additively loading m_Level;
 * manualStart stays true until FinishLoad destroys the loader.
 */
using UnityEngine;

public class Loader: MonoBehaviour
{
    public static bool manualStart;
    public static Loader instance;

    [SceneName, SerializeField]
    private string m_Level;

    void Awake( )
    {
        // Force string instantiation
        Language.Stub();
        instance = this;
    }

    void Start( )
    {
        manualStart = true;

        if (SocialManager.s_Instance)
        {
            // The level loads from OnAuthenticated, passed as the callback, after authentication
            // returns.
            SocialManager.s_Instance.Authenticate(OnAuthenticated, false);
        }
        else
        {
            OnAuthenticated();
        }
    }

    void OnAuthenticated( )
    {
        Application.LoadLevelAdditive(m_Level);
    }

    public void FinishLoad( )
    {
        manualStart = false;
        Destroy(gameObject);
    }
}
