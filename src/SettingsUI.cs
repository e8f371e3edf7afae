/*
 * Controls whether the Google Play sign-in and achievement buttons are shown, and swaps the sound
 * button's sprites to show sound on or off. CheckGooglePlayButton shows sign-in only while the
 * player is not signed in, and it leaves the button unchanged when no SocialManager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour {
    [SerializeField]
    internal Button m_GooglePayBtn;

    [SerializeField]
    internal Button m_GoogleAchievementBtn;

    [SerializeField]
    internal Button m_soundBtn;
    /// <summary>
    /// Not serialized, so it is fetched from the sound button the first time
    /// ChangeSoundSpriteButton runs.
    /// </summary>
    internal Image m_soundImg;
    [SerializeField]
    internal Sprite m_soundNormalSprite;
    [SerializeField]
    internal Sprite m_soundPressedSprite;
    [SerializeField]
    internal Sprite m_noSoundNormalSprite;
    [SerializeField]
    internal Sprite m_noSoundPressedSprite;

    public void CheckGooglePlayButton()
    {
        if (SocialManager.s_Instance)
        {
            SetGooglePlayButtonActive(!SocialManager.s_Instance.IsAuthenticated);
        }
    }

	public void ActiveAchievementButton()
	{
        m_GoogleAchievementBtn.gameObject.SetActive(true);
	}

    public void SetGooglePlayButtonActive(bool active)
    {
        m_GooglePayBtn.gameObject.SetActive(active);
    }

    public void ChangeSoundSpriteButton(bool soundActive)
    {
        if (m_soundImg == null)
        {
            m_soundImg = m_soundBtn.gameObject.GetComponent<Image>();
        }
        // SpriteState is a struct. It is copied, edited, and assigned back, because the pressed
        // sprite would not change otherwise.
        var spriteState = m_soundBtn.spriteState;
        if (soundActive)
        {
            m_soundImg.sprite = m_soundNormalSprite;
            spriteState.pressedSprite = m_soundPressedSprite;
        }
        else
        {
            m_soundImg.sprite = m_noSoundNormalSprite;
            spriteState.pressedSprite = m_noSoundPressedSprite;
        }
        m_soundBtn.spriteState = spriteState;

    }
}
