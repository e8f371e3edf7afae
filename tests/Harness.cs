using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the player's own scenes on a fresh engine (restart: with the last run's saved data, so no sign-in is asked) and drives them with the player's commands.
public static class Game
{
	static StringWriter s_Out;

	public static void Start(int seed = 7, string lang = "en_US.UTF-8", bool menu = true, bool restart = false)
	{
		Environment.SetEnvironmentVariable("LANG", lang);
		Environment.SetEnvironmentVariable("SHARE_SERVICES", null);
		Engine.Reset();
		if (!restart) Engine.prefsPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid() + ".prefs");
		UnityEngine.Random.InitState(seed);
		Loader.manualStart = false;
		typeof(Language).GetField("s_Strings", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		s_Out = new StringWriter();
		Console.SetOut(s_Out);
		Scenes.Launch();
		if (menu) Run(restart ? "" : "answer yes", "wait 3");
	}

	// Runs player commands and returns what they printed.
	public static string Run(params string[] lines)
	{
		s_Out.GetStringBuilder().Clear();
		foreach (var l in lines) Commands.Run(l);
		return s_Out.ToString();
	}

	// Play from the menu past the tutorial.
	public static void Play() { Run("click Play", "wait 1", "click TutorialPlay"); }

	public static T Get<T>(object o, string field) { return (T)Scenes.Get(o, field); }
	public static void Set(object o, string field, object value) { Scenes.Set(o, field, value); }
}
