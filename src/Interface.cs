/*
 * Drives the game's UI flow through four states (main menu, tutorial, in game, game over) and ties
 * each one to canvases, the HUD, pause, the shop, settings panels, social screens, sharing and
 * ads. Each frame, Update reads the monster's health and alive flag. When the monster dies it runs
 * the delayed DoGameOver sequence, and Play either starts the first run or reloads the "Game"
 * scene. The current state, the PlayerPrefs keys "NGames" and "m_AdsRemoved", and the nullable
 * banner field are shared by Play, DoGameOver and RemoveAds, and together they decide when a
 * Chartboost interstitial or an AdMob banner appears. Other scripts reach this component through
 * the static s_Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ChartboostSDK;

public class Interface : MonoBehaviour {
	private bool m_IsShopOpen;
	private bool m_ShowingSpinner;

	/// <summary>
	/// Set in Awake, so if several instances exist, the last one to wake is the one others reach.
	/// </summary>
	internal static Interface s_Instance;

	/// <summary>
	/// Main is the default value, so m_State stays Main unless Start sees a non-manual start or
	/// Play, the tutorial or the game-over sequence changes it.
	/// </summary>
	private enum State {
		Main,
		Tutorial,
		Game,
		End
	}

	private State m_State;

	[SerializeField] internal Camera m_UiCamera;

	[SerializeField,Header("Dev Buttons")] internal Button[] m_DevButtons;

	[Header("Canvas")]
	[SerializeField] internal Canvas m_MainMenu;
	[SerializeField] internal Canvas m_InGame;
	[SerializeField] internal Canvas m_GameOver;
	[SerializeField] internal Canvas m_Shop;
	[SerializeField] internal Canvas m_Spinner;
	[SerializeField] internal CanvasGroup m_Level0;
	[SerializeField] internal CanvasGroup m_Level1;
	[SerializeField] internal CanvasGroup m_Level2;

	[Header("Main Menu")]
	[SerializeField] internal Button m_PlayButton;
	[SerializeField] internal Animator m_LogoAnimator;
	[SerializeField] internal RectTransform[] m_MenuHiddenButtons;
	[SerializeField] internal Button m_MenuLeaderboardButton;
	[SerializeField] internal Button m_RateMyApp;
	[SerializeField] internal Button m_RemoveAdsBtn;
	[SerializeField] internal Image m_MenuShopNotification;

	[SerializeField] internal Animator m_MainSettingsAnimator;
	[SerializeField] internal SettingsUI m_MainSettingsUI;

	[SerializeField] internal Animator m_IngameSettingsAnimator;
	[SerializeField] internal SettingsUI m_IngameSettingsUI;

	[Header("HUD")]
	[SerializeField] internal Image m_HudBackground;
	[SerializeField] internal Color m_HudBackgroundColor;
	[SerializeField] internal Color m_HudBackgroundColorWarning;
	[SerializeField] internal Sprite m_HudHeartIconSprite;
	[SerializeField] internal Sprite m_HudHeartIconSpriteWarning;
	[SerializeField] internal Image m_HudCoinsIcon;
	[SerializeField] internal Image m_HudHealthIcon;
	[SerializeField] internal Text m_HudCoins;
	[SerializeField] internal float m_HudCoinsSpeed;
	[SerializeField] internal Text m_HudFloors;
	[SerializeField] internal Text m_HudFloorsHeader;
	[SerializeField] internal Slider m_HudLifeSlider;
	/// <summary>
	/// Holds the monster's current health each frame. The HUD slider eases toward this target
	/// rather than jumping to it.
	/// </summary>
	[SerializeField,Range(0f,1f)] internal float m_HudLife;
	[SerializeField] internal float m_HudLifeMax = 100f;
	[SerializeField] internal float m_HudLifeSpeed;
	[SerializeField] internal RectTransform m_HudPauseMenu;
	[SerializeField] internal RectTransform m_HudTutorialScreenParent;
	[SerializeField] internal RectTransform m_HudTutorialScreen;
	[SerializeField] internal Button m_TutorialPlayButton;
	[SerializeField] internal Button m_HudPauseButton;
	[SerializeField] internal Button m_HudPauseRateMyApp;

	[Header("Game Over")]
	[SerializeField] internal Text m_GameOverFloors;
	[SerializeField] internal Text m_GameOverTotalFloors;
	[SerializeField] internal float m_GameOverDelay;
	[SerializeField] internal Button m_GameOverPlayButton;
	[SerializeField] internal Button m_GameOverTwitterButton;
	[SerializeField] internal GameObject m_Confetti;
	[SerializeField] internal Image m_GameOverShopNotification;
	[SerializeField] internal Button m_GameOverAdsBtn;

	[Header("Google Analytics")]
	[SerializeField] internal GoogleAnalyticsV3 m_GA;

	[Tooltip("AdMob"), Header("Ads")] [SerializeField] internal string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	/// <summary>
	/// Interstitial period, used as a modulus divisor in DoGameOver, so it must be nonzero.
	/// </summary>
	[SerializeField] internal int m_GamesUntilAds = 4;
	/// <summary>
	/// Its default of -1 matches Play's fallback when "NGames" is missing. After the first
	/// increment the first game counts as 0.
	/// </summary>
	[SerializeField] internal int m_Games = -1;
	[System.NonSerialized] internal GoogleMobileAds.Api.BannerView banner;
	[System.NonSerialized] internal AndroidDialog androidDialog;
	/// <summary>
	/// Set by UpdateHeartIcon. While it is true and the monster is alive, Update swaps the heart
	/// sprite and background colour every 0.5 seconds, using m_SwapState for the current phase and
	/// m_LastSwapTime for the next swap time.
	/// </summary>
	bool m_HeartIconWarn;
	float m_LastSwapTime;
	bool m_SwapState;
	/// <summary>
	/// Blocks repeated purchase requests until EnableRemoveAdsBtn clears it.
	/// </summary>
	bool m_RemoveAdsPressed;

	/// <summary>
	/// Both notification badges, on the menu and on game over, appear only when the catalog reports
	/// at least one unlockable item.
	/// </summary>
	void UpdateShopNotification () {
		bool flag = CatalogManager.instance.Unlockable() > 0;
		m_MenuShopNotification.gameObject.SetActive (flag);
		m_GameOverShopNotification.gameObject.SetActive (flag);
	}
	void Awake () {
		s_Instance = this;
	}
	void Start () 
	{
		// With a manual start, m_State stays Main and the menu is shown. Otherwise play begins at
		// once in the Game state.
		if (!Loader.manualStart) {
			m_State = State.Game;
		}

		for (int l = 0; l < m_DevButtons.Length; l++) {
			m_DevButtons [l].gameObject.SetActive (Debug.isDebugBuild);
		}

		for (int l = 0; l < m_MenuHiddenButtons.Length; l++) {
			m_MenuHiddenButtons [l].gameObject.SetActive (false);
		}

		UpdateShopNotification ();
	}

	/// <summary>
	/// Runs before Start, so the canvas choice here depends only on Loader.manualStart and not on
	/// m_State. The Chartboost handlers are removed again in OnDisable so that a disabled object
	/// gets no callbacks.
	/// </summary>
	void OnEnable () {
		Chartboost.didClickInterstitial += this.didClickInterstitial;     
		Chartboost.shouldDisplayInterstitial += this.shouldDisplayInterstitial;
		ResetLife ();

		m_MainMenu.gameObject.SetActive (Loader.manualStart);
		m_InGame.gameObject.SetActive (!Loader.manualStart);

		UpdateCoins ();
		UpdateCurrentFloor ();

		if (!Loader.manualStart) {
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (null);
		}
	}

	private void didClickInterstitial(CBLocation location) {
		Pause ();
	}

	/// <summary>
	/// Chartboost asks this before showing an interstitial, so an ad can appear only while the
	/// game-over state is active.
	/// </summary>
	bool shouldDisplayInterstitial(CBLocation location) {
		return m_State == State.End;
	}

	void didClickBanner () {
		Pause ();
	}

	void OnDisable () {
		Chartboost.didClickInterstitial -= this.didClickInterstitial;     
		Chartboost.shouldDisplayInterstitial -= this.shouldDisplayInterstitial;
	}

	/// <summary>
	/// Wipes every stored preference, including coins, scores and the removed-ads flag, then
	/// reloads the first scene in the build.
	/// </summary>
	public void DeleteData () {
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
		Application.LoadLevel (0);
	}

	/// <summary>
	/// When not signed in, it authenticates with ReopenLeaderboards as the callback instead of
	/// showing the UI. The button refresh is delayed one second and called by name string, so
	/// renaming RefreshGooglePlayButton breaks it silently.
	/// </summary>
	public void OpenLeaderboards(){
		if (SocialManager.s_Instance) {
			
			if (!SocialManager.s_Instance.IsAuthenticated) {
				SocialManager.s_Instance.Authenticate (ReopenLeaderboards, true);
			} else {
				if (m_GA != null) {
					m_GA.LogScreen ("Leaderboards");
				}
				SocialManager.s_Instance.ShowLeaderboardUI ();
			}
		}
		Invoke ("RefreshGooglePlayButton", 1f);
	}

	/// <summary>
	/// Retries only when sign-in succeeded, so a failed login does not loop back into another
	/// authentication.
	/// </summary>
	void ReopenLeaderboards () {
		RefreshGooglePlayButton ();
		if (SocialManager.s_Instance.IsAuthenticated) OpenLeaderboards ();
	}

	public void OnAdBannerPressed () {
		Pause ();
	}

	public void OnAdBannerFinished () {
		Pause ();
	}

	public void OpenAchievements (){
		if (SocialManager.s_Instance) {
			if (!SocialManager.s_Instance.IsAuthenticated) {
				SocialManager.s_Instance.Authenticate (ReopenAchievements, true);
			} else {
				if (m_GA != null) {
					m_GA.LogScreen ("Achievements");
				}
				SocialManager.s_Instance.ShowAchievementsUI ();
			}
		}
		Invoke ("RefreshGooglePlayButton", 1f);
	}

	void ReopenAchievements () {
		RefreshGooglePlayButton ();
		if (SocialManager.s_Instance.IsAuthenticated) OpenAchievements ();
	}

	public void ShowMenuButtons(){
		for (int l = 0; l < m_MenuHiddenButtons.Length; l++) {
			m_MenuHiddenButtons [l].gameObject.SetActive (true);
		}

		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (m_PlayButton.gameObject);

		// The remove-ads button is hidden only when the stored flag is exactly 1. A missing key
		// shows it.
		if (PlayerPrefs.HasKey ("m_AdsRemoved") && PlayerPrefs.GetInt ("m_AdsRemoved") == 1) {
			Debug.Log ("We must hyde the button");
			m_RemoveAdsBtn.gameObject.SetActive (false);
		} else {
			Debug.Log ("We must show the button");
			m_RemoveAdsBtn.gameObject.SetActive (true);
		}

		m_MainSettingsUI.CheckGooglePlayButton ();
		m_MainSettingsUI.ChangeSoundSpriteButton (!GameAudio.instance.soundMuted);
	}


	public void UpdateHeartIcon (bool warn) {
		if (warn) {
		} else {
			m_HudHealthIcon.sprite = m_HudHeartIconSprite;
			m_HudBackground.color = m_HudBackgroundColor;
		}

		m_HeartIconWarn = warn;
	}

	/// <summary>
	/// Adds one to the number shown, not to the stored coin count. If the text is not an integer,
	/// it is left unchanged.
	/// </summary>
	public void IncrementCoin () {
		int outInt = 0;
		if (int.TryParse (m_HudCoins.text, out outInt)) {
			m_HudCoins.text = (outInt + 1).ToString ();
		}
	}

	public void UpdateCoins () {
		if (Monster.s_Instance) {
			m_HudCoins.text = Monster.s_Instance.m_Coins.ToString ();
		}
	}

	public void UpdateCurrentFloor () {
		if (Monster.s_Instance) {
			m_HudFloors.text = Monster.s_Instance.m_LastCachedFloor.ToString ();
		}
	}


	/// <summary>
	/// Unpauses first, because Pause(bool) only acts in the Game state and the kill leads to the
	/// game-over state. Update then detects the death and starts DoGameOver.
	/// </summary>
	public void GoToGameOver () {
		Pause (false);
		Monster.s_Instance.Kill ();
	}

	void Update () {
		// A missing or dead monster outside the End state triggers game over once: DoGameOver sets
		// State.End before its first yield, so the next frame takes neither branch.
		if (Monster.instance && !Monster.instance.m_Dead) {
			if (m_HeartIconWarn && Time.time > m_LastSwapTime) {
				m_SwapState = !m_SwapState;

				m_HudHealthIcon.sprite = m_SwapState ? m_HudHeartIconSprite : m_HudHeartIconSpriteWarning;
				m_HudBackground.color = m_SwapState ? m_HudBackgroundColor : m_HudBackgroundColorWarning;

				m_LastSwapTime = Time.time + 0.5f;
			}
		} else if (m_State != State.End) {
			SetPauseButtonActive(false);

			m_HudHealthIcon.sprite = m_HudHeartIconSprite;
			m_HudBackground.color = m_HudBackgroundColor;

			GameOver();
		}

		m_HudLife = Monster.instance ? Monster.instance.m_Health : 0f;
		// Moves a fraction of the remaining gap each frame. For example, with speed 5 and a
		// smoothed frame time of 0.02 s, t is 0.1, so a bar at 100 heading to 50 shows 95 after
		// one frame.
		m_HudLifeSlider.value = Mathf.Lerp (m_HudLifeSlider.value, m_HudLife, m_HudLifeSpeed * Time.smoothDeltaTime);

		// Back key priority: an open shop closes first, then the action depends on the state. In
		// game over, the exit dialog is skipped while any Chartboost view is on screen.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(m_IsShopOpen)
			{
				CloseShop();
			}else{
				switch (m_State) {
				case State.Main:
					ShowDialog ("EXIT", "Are you sure?");
					break;
				case State.Tutorial:
					DoneTutorial ();
					break;
				case State.End:
					if (!Chartboost.isAnyViewVisible ()) {
						ShowDialog ("EXIT", "Are you sure?");
					}
					break;
				default:
					Pause ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Writes straight to the stored "Coins" key without touching Monster.m_Coins or the HUD text.
	/// </summary>
	public void GimmeDaMoney () {
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + 1000);
	}
		

	/// <summary>
	/// Counts each Play call in "NGames": the first ever call stores 0, the fifth stores 4.
	/// DoGameOver reads this count to decide on an interstitial.
	/// </summary>
	public void Play () {
		if (PlayerPrefs.HasKey ("NGames")) {
			m_Games = PlayerPrefs.GetInt ("NGames");
		} else {
			m_Games = -1;
		}
		m_Games++;
		PlayerPrefs.SetInt ("NGames", m_Games);
		PlayerPrefs.Save ();

		// Any banner from the previous game over is hidden, destroyed and cleared so it does not
		// stay visible during play.
		if (banner != null) {
			banner.Hide ();
			banner.Destroy ();
			banner = null;
		}

		if (Loader.instance) {
			Loader.instance.FinishLoad ();
		}

		// Coming from game over, the whole "Game" scene is reloaded. Otherwise this is the first
		// run from the menu: an interstitial is cached for later and the canvases switch in place.
		if (m_State == State.End) {
			m_State = State.Game;
			SetActiveInGameSettings(false);
			PlayerPrefs.Save ();
			Application.LoadLevel ("Game");
		} else {
			
			if (!PlayerPrefs.HasKey ("m_AdsRemoved") || PlayerPrefs.GetInt ("m_AdsRemoved") != 1) {
				Chartboost.cacheInterstitial (CBLocation.GameOver);
			} 
			m_State = State.Game;

			Monster.instance.FirstPlay ();
			m_MainMenu.gameObject.SetActive (false);
			m_GameOver.gameObject.SetActive (false);
			SetActiveMainSettings (false);
			m_InGame.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Creates and loads a bottom banner only when none exists, so repeated game overs reuse one
	/// banner until Play or RemoveAds destroys it.
	/// </summary>
	void PrepareAdsBanner () {
		if (banner == null) {
			banner = new GoogleMobileAds.Api.BannerView (adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
			GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder ().AddTestDevice (GoogleMobileAds.Api.AdRequest.TestDeviceSimulator).Build ();
			banner.LoadAd (request);
		}
	}
		

	void GameOver () {
		StartCoroutine (DoGameOver ());
	}

	/// <summary>
	/// Order matters. The state becomes End at once so Update stops re-triggering, the score texts
	/// and ad button are set before the delay, and the game-over canvas only appears after
	/// m_GameOverDelay seconds.
	/// </summary>
	IEnumerator DoGameOver () {
		m_State = State.End;

		m_MainMenu.gameObject.SetActive (false);
		m_GameOverFloors.text = (Monster.instance ? Monster.instance.currentFloor : 0).ToString ();
		m_GameOverTotalFloors.text = PlayerPrefs.GetInt ("MaxScore", 0).ToString ();

		if (Monster.instance && Monster.instance.m_NewBestScore && m_Confetti) {
			m_Confetti.SetActive (true);
		}

		UpdateShopNotification ();

		if (PlayerPrefs.HasKey ("m_AdsRemoved") && PlayerPrefs.GetInt ("m_AdsRemoved") == 1) {
			m_GameOverAdsBtn.gameObject.SetActive (false);
			if (banner != null) {
				banner.Hide ();
				Debug.Log ("Destroy banner");
				banner.Destroy ();
				banner = null;
			}
		} else {
			m_GameOverAdsBtn.gameObject.SetActive (true);
		}

		yield return new WaitForSeconds (m_GameOverDelay);

		m_GameOver.gameObject.SetActive (true);
		SetActiveInGameSettings(true);

		if (m_GA != null) {
			m_GA.LogScreen ("GameOver");
		}

		// Select the default play button
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (m_GameOverPlayButton.gameObject);

		// ADS
		if (!PlayerPrefs.HasKey ("m_AdsRemoved") || PlayerPrefs.GetInt ("m_AdsRemoved") != 1) {
			// With m_GamesUntilAds at 4, an interstitial is requested after games counted 4, 8, 12
			// and so on. Game 0 is excluded because 0 % 4 is also 0.
			m_Games = PlayerPrefs.GetInt ("NGames");
			Debug.Log ("GAMES : " + m_Games);
			if (m_Games != 0 && ((m_Games % m_GamesUntilAds) == 0)) {
				Debug.Log ("SHOWING ADS");
				Chartboost.showInterstitial (CBLocation.GameOver);
			}
			PrepareAdsBanner ();
		}
	}

	/// <summary>
	/// Sets the slider range to m_HudLifeMax and fills it to the top, so the bar starts full before
	/// the lerp in Update takes over.
	/// </summary>
	public void ResetLife () {
		m_HudLife = m_HudLifeMax;
		m_HudLifeSlider.maxValue = m_HudLife;
		m_HudLifeSlider.value = m_HudLifeSlider.maxValue;
	}

	public void SetPauseButtonActive (bool active) {
		m_HudPauseButton.gameObject.SetActive (active);
	}

	/// <summary>
	/// Pauses when the app loses focus. This takes effect only during the Game state, because
	/// Pause(bool) ignores every other state.
	/// </summary>
	void OnApplicationFocus (bool focused) {
		if (!focused) Pause (true);
	}

	/// <summary>
	/// Toggles the current pause flag held by Settings.
	/// </summary>
	public void Pause () {
		Pause (!Settings.s_Instance.m_Paused);
	}

	public void Pause (bool paused) {
		if (m_State != State.Game) return;

		if (Settings.s_Instance) {
			Settings.s_Instance.m_Paused = paused;
			m_HudPauseMenu.gameObject.SetActive (paused);

			if (paused && m_GA != null) {
				m_GA.LogScreen ("Pause");
			}
		}
	}

	/// <summary>
	/// The half-second delay comes before the state switch, so Escape keeps its in-game meaning
	/// until the tutorial screen is actually up.
	/// </summary>
	IEnumerator DoStartTutorial () {
		yield return new WaitForSeconds (0.5f);

		m_State = State.Tutorial;
		m_HudTutorialScreenParent.gameObject.SetActive (true);

		Monster.instance.PauseMonster (true);

		m_HudTutorialScreen.gameObject.SetActive (true);

		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (m_TutorialPlayButton.gameObject);
	}

	public void StartTutorial () {
		StartCoroutine (DoStartTutorial ());
	}

	/// <summary>
	/// Storing "DidTutorial" as 1 marks the tutorial as seen.
	/// </summary>
	public void DoneTutorial () {
		m_State = State.Game;
		m_HudTutorialScreenParent.gameObject.SetActive (false);
		m_HudTutorialScreen.gameObject.SetActive (false);

		Monster.instance.PauseMonster (false);

		PlayerPrefs.SetInt ("DidTutorial", 1);
		PlayerPrefs.Save ();
	}

	public void PublishOnTwitter () {
		if (m_GA != null) {
			m_GA.LogEvent ("BTN_CLICK", "PublishTwitter", string.Empty, 0);
		}
		StartCoroutine (DoPublishOnTwitter ());
	}

	public void TraceUnlockCharacters (string characterId) {
		if (m_GA != null) {
			m_GA.LogEvent ("BTN_CLICK", "UnlockCharacter", characterId, 0);
		}
	}

	public void RateMyApp () {
		if (m_GA != null) {
			m_GA.LogEvent ("BTN_CLICK", "RateMyApp", string.Empty, 0);
		}
			RateDialogPopUp ();
	}

	public void ShowMessage (string messageTitle, string messageToShow) {
		AndroidMessage.Create(messageTitle, messageToShow).OnComplete += OnMessageClose;
	}

	/// <summary>
	/// OnMessageClose delegate (fired when the popup is closed)
	/// </summary>
	public void OnMessageClose () {
		Debug.Log ("Message was just closed");
	}

	/// <summary>
	/// The dialog is kept in a field so OnPopUpCallBack can unsubscribe from that same instance
	/// when it closes.
	/// </summary>
	public void ShowDialog (string messageTitle, string messageToShow) {
		androidDialog = AndroidDialog.Create(messageTitle, messageToShow);
		androidDialog.OnComplete += OnPopUpCallBack;
	}

	/// <summary>
	/// OnPopUpCallBack delegate (fired when the popup is closed)
	/// </summary>
	void OnPopUpCallBack(AndroidDialogResult result) {
		androidDialog.OnComplete -= OnPopUpCallBack;
		switch(result) {
		case AndroidDialogResult.YES:
			Debug.Log ("Yes button confirmed");
			if (m_GA != null) {
				m_GA.LogEvent ("BTN_CLICK", "ExitApp", "YES", 0);
			}
			// A YES on the exit dialog shown by the Back key quits the application.
			Application.Quit ();
			break;

		case AndroidDialogResult.NO:
			Debug.Log ("No button confirmed");
			if (m_GA != null) {
				m_GA.LogEvent ("BTN_CLICK", "ExitApp", "NO", 0);
			}

			break;
		}
	}

	private void RateDialogPopUp () {

		string message = Language.Get("RATE_MSSG");
		string appUrl = "market://details?id=com.renravex.rampage";
		AndroidRateUsPopUp rateUsPopup = AndroidRateUsPopUp.Create(Language.Get("RATE_TITLE"), message, appUrl, Language.Get("RATE_YES"), Language.Get("RATE_LATER"), Language.Get("RATE_NO"));
		rateUsPopup.OnComplete += OnRatePopUpClose;

	}

	/// <summary>
	/// Only logs which button was chosen. The rating action itself is handled by the popup using
	/// the store URL passed at creation.
	/// </summary>
	private void OnRatePopUpClose(AndroidDialogResult result) {
		switch(result) {
		case AndroidDialogResult.RATED:
			Debug.Log ("RATED button pressed");
			if (m_GA != null) {
				m_GA.LogEvent ("BTN_CLICK", "RateMyApp", "RATED", 0);
			}
			break;

		case AndroidDialogResult.REMIND:
			Debug.Log ("REMIND button pressed");
			if (m_GA != null) {
				m_GA.LogEvent ("BTN_CLICK", "RateMyApp", "REMIND", 0);
			}
			break;

		case AndroidDialogResult.DECLINED:
			Debug.Log ("DECLINED button pressed");
			if (m_GA != null) {
				m_GA.LogEvent ("BTN_CLICK", "RateMyApp", "DECLINED", 0);
			}
			break;
		}
	}

	/// <summary>
	/// Shows the spinner and requests purchase of item "001". Further clicks are ignored until
	/// EnableRemoveAdsBtn is called.
	/// </summary>
	public void RemoveAdsBtnClicked () {
		if (!m_RemoveAdsPressed) {
			ShowPreloader ();
			m_RemoveAdsPressed = true;
			if (m_GA != null) {
				m_GA.LogEvent ("BTN_CLICK", "RemoveAdsBtn", string.Empty, 0);
			}

			Valrolix.InAppPurchase.PurchaseManager.Instance.BuyItem ("001");
		}
	}

	public void ShowPreloader () {
		ShowSpinner ();
	}

	public void HidePreloader () {
		HideSpinner ();
	}

	public void EnableRemoveAdsBtn () {
		m_RemoveAdsPressed = false;
	}

	/// <summary>
	/// Persists the removed-ads flag that Play, DoGameOver and ShowMenuButtons check, hides both
	/// remove-ads buttons and tears down any live banner.
	/// </summary>
	public void RemoveAds () {
		PlayerPrefs.SetInt ("m_AdsRemoved", 1);
		PlayerPrefs.Save ();

		if (m_RemoveAdsBtn != null) {
			m_RemoveAdsBtn.gameObject.SetActive (false);
			m_GameOverAdsBtn.gameObject.SetActive (false);
		}

		// The banner is destroyed here and the field is cleared.
		if (banner != null) {
			Debug.Log ("Destroy banner");
			banner.Hide ();
			banner.Destroy ();
			banner = null;
		}
	}

	IEnumerator DoPublishOnTwitter () {
		// Waiting for the end of the frame lets ReadPixels capture the fully rendered screen for
		// the attached screenshot.
		yield return new WaitForEndOfFrame ();

		if(Core.Native.IsServiceAvailable(Core.ServiceType.Twitter)) {
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();
			string link = "http://link.example/app";
			// The localized format string takes the current floor as {0} and the link as {1}.
			string message = string.Format (Language.Get ("TWITTER_MESSAGE"), Monster.s_Instance.currentFloor, link);

			Core.Native.PresentSocialComposeView(Core.ServiceType.Twitter, message, tex);

		} else {
			string link = "http://link.example/app";
			string message = string.Format (Language.Get ("TWITTER_MESSAGE"), Monster.s_Instance.currentFloor, link);
			// EscapeDataString encodes spaces as %20. These are swapped for + in the query string
			// of the web intent URL.
			string shortMessage = System.Uri.EscapeDataString (message).Replace("%20","+");
			string language = Language.CurrentLanguage ().ToString ();


			var url = "https://twitter.com/intent/tweet?text=" + shortMessage + "&lang=" + language;
			Application.OpenURL (url);
		}
	}

	/// <summary>
	/// Disabling raycasts on m_Level0 blocks taps on the layer behind the spinner. The flag makes
	/// repeated show or hide calls do nothing.
	/// </summary>
	public void ShowSpinner () {
		if (m_ShowingSpinner) return;

		m_Level0.blocksRaycasts = false;
		m_Spinner.gameObject.SetActive (true);

		m_ShowingSpinner = true;
	}

	public void HideSpinner () {
		if (!m_ShowingSpinner) return;

		m_Level0.blocksRaycasts = true;
		m_Spinner.gameObject.SetActive (false);

		m_ShowingSpinner = false;
	}

	/// <summary>
	/// Uses the same raycast block as the spinner. Update checks m_IsShopOpen so that Back closes
	/// the shop before anything else.
	/// </summary>
	public void OpenShop () {
		if (m_IsShopOpen) return;

		m_Level0.blocksRaycasts = false;
		m_Shop.gameObject.SetActive (true);

		m_IsShopOpen = true;
	}

	public void CloseShop () {
		if (!m_IsShopOpen) return;

		m_Level0.blocksRaycasts = true;
		m_Shop.gameObject.SetActive (false);

		m_IsShopOpen = false;

		UpdateShopNotification ();
	}

	/// <summary>
	/// Refreshes the Google Play buttons after two seconds as well as in OnAuthenticated, so they
	/// update even if the callback never fires.
	/// </summary>
	public void ConnectToGooglePlay () {
		SocialManager.s_Instance.Authenticate (OnAuthenticated, true);
		Invoke ("RefreshGooglePlayButton", 2f);
	}

	void OnAuthenticated () {
		RefreshGooglePlayButton ();
	}

	/// <summary>
	/// One flag shared by the main and in-game settings animators. Either toggle flips it, and both
	/// SetActive helpers reset it to false.
	/// </summary>
	bool m_isSettingsOpen;

	public void SettingsButtonPressed () {
		RefreshGooglePlayButton ();
		m_isSettingsOpen = !m_isSettingsOpen;
		m_MainSettingsAnimator.SetBool ("Open", m_isSettingsOpen);
	}

	public void IngameSettingsButtonPressed () {
		RefreshGooglePlayButton ();
		m_isSettingsOpen = !m_isSettingsOpen;
		m_IngameSettingsAnimator.SetBool ("Open", m_isSettingsOpen);
	}

	public void RestorePurchaseBtnClicked () {
		RemoveAdsBtnClicked ();
	}

	public void SoundBtnClicked() {
		GameAudio.instance.MuteUnMuteSound ();
		m_MainSettingsUI.ChangeSoundSpriteButton (!GameAudio.instance.soundMuted);
	}

	public void IngameSoundBtnClicked() {
		GameAudio.instance.MuteUnMuteSound ();
		m_IngameSettingsUI.ChangeSoundSpriteButton (!GameAudio.instance.soundMuted);
	}

	public void AchievementsBtnClicked() {
		if (!SocialManager.s_Instance.IsAuthenticated) {
			SocialManager.s_Instance.Authenticate (ReopenAchievements, true);
		} else {
			OpenAchievements ();
		}
	}

	void SetActiveMainSettings(bool active) {
		if (active) {
			m_MainSettingsUI.CheckGooglePlayButton ();
			m_MainSettingsUI.ChangeSoundSpriteButton (!GameAudio.instance.soundMuted);
		}
		m_MainSettingsUI.gameObject.SetActive (active);
		m_isSettingsOpen = false;
	}

	/// <summary>
	/// Shows the settings panel in place of the HUD counters and icons, or the reverse. Showing it
	/// refreshes the Google Play and sound buttons first.
	/// </summary>
	void SetActiveInGameSettings(bool active) {
		if (!active) {
			m_isSettingsOpen = active;
		} else {
			m_IngameSettingsUI.CheckGooglePlayButton ();
			m_IngameSettingsUI.ChangeSoundSpriteButton (!GameAudio.instance.soundMuted);
		}
		m_IngameSettingsUI.gameObject.SetActive (active);
		m_HudCoins.gameObject.SetActive (!active);
		m_HudCoinsIcon.gameObject.SetActive(!active);
		m_HudHealthIcon.gameObject.SetActive (!active);
		m_HudFloors.gameObject.SetActive (!active);
		m_HudLifeSlider.gameObject.SetActive(!active);
		m_HudFloorsHeader.gameObject.SetActive (!active);
	}

	void RefreshGooglePlayButton(){
		m_MainSettingsUI.CheckGooglePlayButton ();
		m_IngameSettingsUI.CheckGooglePlayButton ();
	}
}
