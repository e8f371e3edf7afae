/*
 * On start, shows the Android normal sprite on the button's image and sets the Android pressed
 * sprite as its pressed state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class ButtonSpriteChanger : MonoBehaviour
{
	#region Members

	private Button m_button;
	private Image m_image;
	[SerializeField] internal Sprite m_androidNormalSprite;
	[SerializeField] internal Sprite m_androidPressedSprite;
	[SerializeField] internal Sprite m_iosNormalSprite;
	[SerializeField] internal Sprite m_iosPressedSprite;

	#endregion

	#region UnityMethods

	// Use this for initialization
	void Start ()
	{
		m_button = gameObject.GetComponent<Button>();
		m_image = gameObject.GetComponent<Image>();

		// SpriteState is a struct, so a copy is edited and then assigned back to the button.
		SpriteState ss = m_button.spriteState;

		m_image.sprite = m_androidNormalSprite;
		ss.pressedSprite = m_androidPressedSprite;

		m_button.spriteState = ss;
	}

	#endregion
}
