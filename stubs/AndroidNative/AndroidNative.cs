// Stand-in for the Android native dialogs plugin: dialogs print their texts and wait for the player's `answer`.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED, CLOSED }

public static class AndroidDialogs
{
	static readonly List<Action<AndroidDialogResult>> s_Open = new List<Action<AndroidDialogResult>>();

	static AndroidDialogs() { Engine.resetting += s_Open.Clear; }

	internal static void Open(string text, Action<AndroidDialogResult> answer)
	{
		s_Open.Add(answer);
		Debug.Log(text);
	}

	/// <summary>
	/// Answers only the most recently opened dialog, and returns false for a word that is no result
	/// name or when no dialog is open; the plugin instead shows native dialogs that the user taps.
	/// </summary>
	public static bool Answer(string word)
	{
		AndroidDialogResult result;
		if (s_Open.Count == 0 || !Enum.TryParse(word, true, out result))
			return false;
		var answer = s_Open[s_Open.Count - 1];
		s_Open.RemoveAt(s_Open.Count - 1);
		answer(result);
		return true;
	}
}

public class AndroidDialog
{
	public event Action<AndroidDialogResult> OnComplete;

	public static AndroidDialog Create(string title, string message)
	{
		var d = new AndroidDialog();
		AndroidDialogs.Open("[AndroidDialog] " + title + ": " + message + " [yes/no]", r => { if (d.OnComplete != null) d.OnComplete(r); });
		return d;
	}
}

public class AndroidMessage
{
	public event Action OnComplete;

	public static AndroidMessage Create(string title, string message)
	{
		var m = new AndroidMessage();
		AndroidDialogs.Open("[AndroidMessage] " + title + ": " + message + " [any answer closes it]", r => { if (m.OnComplete != null) m.OnComplete(); });
		return m;
	}
}

public class AndroidRateUsPopUp
{
	public event Action<AndroidDialogResult> OnComplete;

	public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
	{
		var p = new AndroidRateUsPopUp();
		AndroidDialogs.Open("[AndroidRateUsPopUp] " + title + ": " + message + " [" + yes + " (rated)/" + later + " (remind)/" + no + " (declined)]", r =>
		{
			if (r == AndroidDialogResult.RATED)
				Application.OpenURL(url);
			if (p.OnComplete != null)
				p.OnComplete(r);
		});
		return p;
	}
}
