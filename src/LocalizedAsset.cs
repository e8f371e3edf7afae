/*
 * On Awake, replaces the target Text's content with Language.Get's result for it, using the
 * current text as the key. It swaps the font when Language.GetAsset returns one under the same
 * font name.
 */
using UnityEngine;

using UnityEngine.UI;

public class LocalizedAsset : MonoBehaviour {

	public Text                     localizeTarget;

	void Awake () {

		LocalizeAsset(localizeTarget);
	}
	
	public void LocalizeAsset()
	{
		LocalizeAsset(localizeTarget);
	}

    public static void LocalizeAsset(Text target)
    {
		if (!target)
			return;

        target.text = Language.Get(target.text);

		// check the asset against the system for available file
		Font fontCheck = (Font)Language.GetAsset(target.font.name);
		if(fontCheck)
			target.font = fontCheck;
    }
}
