/*
 * Wraps sign-in, achievements, and leaderboards on the active social platform. Items are
 * configured in the inspector by name, and the report calls pass on their Android ids. Awake keeps
 * the first instance across scenes, builds the name lookups, and starts Facebook and Google Play
 * Games. Authenticate starts a sign-in whose result goes to OnAuth, possibly through an
 * achievements load, and ends in the stored callback. The result is also saved in PlayerPrefs, so
 * a later run can sign in silently. The report methods turn names into ids and call back false
 * when a name is unknown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using Facebook;

public class SocialManager : MonoBehaviour {
    [Serializable]
    public class Achievement
    {
        public string name;
        public string iosId;
        public string androidId;
    }

    [Serializable]
    public class Leaderboard
    {
        public string name;
        public string iosId;
        public string androidId;
    }

    internal static SocialManager s_Instance;
    /// <summary>
    /// Holds only the callback of the latest Authenticate call, so a second call before the first
    /// finishes replaces the earlier one.
    /// </summary>
    Action authCallback;

    bool m_Authenticating;
    public bool authenticating { get { return m_Authenticating; } }

    bool m_Authenticated;
    /// <summary>
    /// Set from the achievements load that a sign-in starts, while IsAuthenticated reads the live
    /// platform state.
    /// </summary>
    public bool authenticated { get { return m_Authenticated; } }

    /// <summary>
    /// Set by the first OnAuth. After that, achievements are loaded again only on a success while
    /// m_Authenticated is still false.
    /// </summary>
    bool m_Initialized;

    public bool IsAuthenticated
    {
        get
        {
          return Social.localUser.authenticated;
        }
    }

    [SerializeField]
    bool m_Debug;

    [SerializeField]
    Achievement[] m_Achievements;
    /// <summary>
    /// Keyed by inspector name. Duplicate names make Add throw in Awake, which stops it before
    /// s_Instance is set and before the platforms start.
    /// </summary>
    Dictionary<string, Achievement> m_AchievementsHash = new Dictionary<string, Achievement>();

    [SerializeField]
    Leaderboard[] m_Leaderboards;
    Dictionary<string, Leaderboard> m_LeaderboardsHash = new Dictionary<string, Leaderboard>();

    /// <summary>
    /// Keyed by platform achievement id and rebuilt on each load. It is left empty when a load
    /// returns null.
    /// </summary>
    Dictionary<string, IAchievement> m_AchievementIDsHash = new Dictionary<string, IAchievement>();

    void Log(object message)
	{
        if(m_Debug)
        {
            Debug.Log(message);
        }
	}

    void LogWarning(object message)
    {
        if (m_Debug)
        {
           Debug.LogWarning(message);
        }
    }

	void Awake () 
	{
        if(s_Instance)
        {
            LogWarning("Already a Social Manager instance around. Will destroy the newer one");
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
            return;
        }

		DontDestroyOnLoad(this);

        for(int i=0; i<m_Achievements.Length; i++)
        {
            m_AchievementsHash.Add(m_Achievements[i].name, m_Achievements[i]);
        }

        for(int i=0; i<m_Leaderboards.Length; i++)
        {
            m_LeaderboardsHash.Add(m_Leaderboards[i].name, m_Leaderboards[i]);
        }

        s_Instance = this;
        // SetInit runs once Facebook is ready, and OnHideUnity runs when the Facebook overlay
        // hides or shows the game.
        FB.Init(SetInit, OnHideUnity);

        var config = new PlayGamesClientConfiguration.Builder()
           .EnableSavedGames()
           .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the platform behind Social.Active and Social.localUser, which
        // the other methods here call.
        PlayGamesPlatform.Activate();
    }

    void SetInit()
    {
        FB.ActivateApp();
    }

    void OnHideUnity(bool isGameShown)
    {
        // This sets Time.timeScale directly and leaves the Settings pause flag unchanged.
        if (!isGameShown)
        {
            // pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // start the game back up - we're getting focus again
            Time.timeScale = 1;
        }
    }

    void RefreshAchievementsHash(IAchievement[] achievements)
    {
        m_AchievementIDsHash.Clear();
        if (achievements != null)
        {
            for(int i=0; i<achievements.Length; i++)
            {
                // Add throws if one load contains the same id twice.
                m_AchievementIDsHash.Add(achievements[i].id, achievements[i]);
            }
        }
    }

    void OnAuth(bool success)
    {
        // Saved first, so after any result, even a failure stored as 0, the next non-forced
        // Authenticate takes the silent path.
        SaveAuthProgress(success);

        // The first OnAuth, and a success before achievements have loaded, load achievements.
        // Every OnAuth ends in the callback.
        if (!m_Initialized || (success && !m_Authenticated))
        {
            m_Initialized = true;
            if (success)
            {
                // The callback runs from OnAfterAuthAfterAchievements once the load returns.
                Social.Active.LoadAchievements(OnAfterAuthAfterAchievements);
            }
            else
            {
                OnAfterAuthAfterAchievements(null);
            }
        }
        else
        {
            m_Authenticating = false;
            if (authCallback != null)
            {
                authCallback();
            }
        }
    }

    void OnAfterAuthAfterAchievements(IAchievement[] achievements)
    {
        RefreshAchievementsHash(achievements);

        if (!m_Authenticated)
        {
            // Counts as authenticated only if achievements loaded. Only an OnAuth that loads
            // achievements comes here.
            m_Authenticated = achievements!=null;
            m_Authenticating = false;
            if (authCallback != null)
            {
                authCallback();
            }
        }
    }

    public void Authenticate(Action callback, bool force = true)
	{
        // With force set, the interactive Social sign-in is always used. Without it, the
        // interactive sign-in is used only if no result was ever saved, and otherwise a silent
        // Play Games sign-in is used.
        if(!force)
        {
            int authProgress = GetAuthProgress();
            authCallback = callback;
            m_Authenticating = true;
            if(authProgress == -1)
            {
                // Not yet authenticated
                Social.localUser.Authenticate(OnAuth);
            }
            else
            {
                // Authenticated in a previous run, silent login; OnAuth gets its result.
                PlayGamesPlatform.Instance.Authenticate(OnAuth, true);
            }
        }
        else
        {
            authCallback = callback;
            m_Authenticating = true;
            Social.localUser.Authenticate(OnAuth);
        }
	}

    void SaveAuthProgress(bool success)
    {
        PlayerPrefs.SetInt("SocialAuthSuccess", success ? 1 : 0);
    }

    int GetAuthProgress()
    {
        // -1 means no sign-in result was ever saved; any other value is the 1 or 0 stored by
        // SaveAuthProgress. The default of 1 is never used because the key is checked first.
        return PlayerPrefs.HasKey("SocialAuthSuccess") ? PlayerPrefs.GetInt("SocialAuthSuccess", 1) : -1;
    }

	public bool ReportIncrementalProgress(string name, int steps,int totalsteps, Action<bool> callback = null)
	{
        // A no-op callback replaces null so each path can call it. An unknown name calls back
        // false at once and returns false.
        callback = callback ?? (obj => { });

        Achievement achievement = null;
        if(m_AchievementsHash.TryGetValue(name, out achievement))
        {
            // Increments the achievement by steps using its Android id, and the platform's result
            // arrives later through callback.
            PlayGamesPlatform.Instance.IncrementAchievement(achievement.androidId, steps, callback);
            return true;
        }

        callback(false);
        return false;
	}

    public bool ReportProgress(string name, bool achieved, Action<bool> callback = null)
    {
       // true maps to 100 and false to 0 on the 0 to 100 progress scale.
       return ReportProgress(name, achieved ? 100d : 0d, callback);
    }

    public bool ReportProgress(string name, double progress, Action<bool> callback = null)
    {
        callback = callback ?? (obj => { });

        // Clamped to 0 to 100, so 150 is reported as 100 and -5 as 0.
        if(progress < 0d)
        {
            progress = 0d;
        }
        else if (progress > 100d)
        {
            progress = 100d;
        }

        Achievement achievement = null;
        if (m_AchievementsHash.TryGetValue(name, out achievement))
        {
            PlayGamesPlatform.Instance.ReportProgress(achievement.androidId, progress, callback);
            return true;
        }

        callback(false);
        return false;
    }

    public bool ReportScore(string name, long score, Action<bool> callback = null)
	{
        callback = callback ?? (obj => { });

        Leaderboard leaderboard = null;
        if(m_LeaderboardsHash.TryGetValue(name, out leaderboard))
        {
            // The score goes through Social.Active using the leaderboard's Android id.
            Social.Active.ReportScore(score, leaderboard.androidId, callback);
            return true;
        }

        callback(false);
        return false;
	}

    public void SetDefaultLeaderboard(string name)
    {
        Leaderboard leaderboard = null;
        if (m_LeaderboardsHash.TryGetValue(name, out leaderboard))
        {
            // An unknown name leaves the current default leaderboard unchanged.
            PlayGamesPlatform.Instance.SetDefaultLeaderboardForUI(leaderboard.androidId);
        }
    }

    public void ShowLeaderboardUI()
    {
        Social.Active.ShowLeaderboardUI();
    }

    public void ShowAchievementsUI()
    {
        Social.Active.ShowAchievementsUI();
    }
}
