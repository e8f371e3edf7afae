using System.Collections.Generic;
using System.Linq;
using Unibill;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

public class JobTests
{
	static Monster M { get { return Monster.instance; } }
	static Interface I { get { return Interface.s_Instance; } }

	static string Die() { M.Damage(200); return Game.Run("wait 2", "screen"); }

	static int[] Chunks()
	{
		var n = new List<int>();
		foreach (Transform t in Building.instance.transform) if (t.gameObject.activeSelf) n.Add(int.Parse(t.name.Split(' ')[0]));
		return new[] { n.Min(), n.Max() };
	}

	[Fact]
	public void StartShowsTheMenuAndTheMonsterWaits()
	{
		Game.Start(menu: false);
		Assert.DoesNotContain("[Play]", Game.Run("wait 1", "screen"));
		var s = Game.Run("answer yes", "wait 1", "screen");
		Assert.Contains("[PlayGames] signed in", s);
		Assert.Contains("[Play]", s);
		Assert.DoesNotContain("[Shop]", s);
		s = Game.Run("wait 2", "screen");
		foreach (var b in new[] { "[Play]", "[Shop]", "[Leaderboards]", "[Settings]", "[RateMyApp]", "[RemoveAds]", "[Restore]" }) Assert.Contains(b, s);
		Assert.DoesNotContain("InGame:", s);
		Assert.True(M.m_DidJump);
		Assert.False(M.m_Ready);
		var at = M.transform.position;
		Assert.True((at - new Vector3(-1.5f, 1, 0)).magnitude < .001f);
		Game.Run("wait 2");
		Assert.Equal(at, M.transform.position);
	}

	[Fact]
	public void PlayShowsTheTutorialOnceAndTheMonsterClimbs()
	{
		Game.Start(3);
		Assert.Contains("[TutorialPlay]", Game.Run("click Play", "wait 1", "screen"));
		Assert.False(M.m_Ready);
		Game.Run("back");
		Assert.True(M.m_Ready);
		var cam = GameCamera.instance.transform;
		float f0 = int.Parse(I.m_HudFloors.text), off = cam.position.y - M.transform.position.y;
		var sky = Camera.main.backgroundColor;
		Assert.DoesNotContain("[TutorialPlay]", Game.Run("wait 10", "screen"));
		Assert.True(int.Parse(I.m_HudFloors.text) > f0 + 5);
		Assert.True(Chunks()[0] > 0 && Chunks()[1] > 10);
		Assert.Equal(off, cam.position.y - M.transform.position.y, 3);
		Assert.NotEqual(sky, Camera.main.backgroundColor);
		Die();
		Game.Run("click GameOverPlay", "wait 3");
		Assert.True(M.m_Ready);
		Assert.False(I.m_HudTutorialScreen.gameObject.activeInHierarchy);
	}

	[Fact]
	public void SwipesSwapWallsUnlessPaused()
	{
		Game.Start();
		Game.Play();
		Game.Run("swipe left");
		Assert.Equal(Side.Left, M.side);
		Game.Run("swipe right");
		Assert.Equal(Side.Right, M.side);
		Assert.True(M.transform.position.x > 0);
		Game.Run("swipe left");
		Assert.Equal(Side.Left, M.side);
		Assert.True(M.transform.position.x < 0);
		Game.Run("click Pause", "swipe right");
		Assert.Equal(Side.Left, M.side);
	}

	[Fact]
	public void TapBreaksBricksAndWhatIsBehindThem()
	{
		Game.Start();
		Game.Play();
		var b = Building.instance.GetComponentsInChildren<Bricks>(false).First(x => x.transform.position.x < 0 && x.transform.position.y < 3);
		foreach (var o in new Component[] { Pool<People>.instance.New(), Pool<Police>.instance.New(), Pool<Militar>.instance.New(), Pool<Fire>.instance.New() }) b.Subscribe(o.gameObject);
		M.m_Health = 50;
		Game.Run("tap");
		Assert.True(b.broken);
		Assert.Equal(2 + 5 + 10, M.m_Coins);
		Assert.Equal(50 + 10 - 20, M.m_Health);
		Assert.Equal(1, Game.Get<int>(M, "m_policePunched"));
		Assert.Equal(1, Game.Get<int>(M, "m_militariesPunched"));
		Assert.Equal(3, Object.FindObjectsOfType<DeadEffect>().Length);
		Assert.NotEqual(new Vector3(0, 2, -12), Camera.main.transform.localPosition);
		Assert.Equal("0", I.m_HudCoins.text);
		Game.Run("wait 4");
		Assert.Equal("17", I.m_HudCoins.text);
		Assert.Equal(new Vector3(0, 2, -12), Camera.main.transform.localPosition);
	}

	[Fact]
	public void ShootersHurtAndASignKills()
	{
		Game.Start();
		Game.Play();
		var f = Pool<Flameguy>.instance.New();
		Game.Set(f, "m_UpdateFrequency", .5f);
		f.transform.position = M.transform.position + new Vector3(1, 1, .6f);
		Game.Run("wait 1");
		Assert.True(M.m_Health < 100);
		Pool<Flameguy>.instance.Store(f);
		M.m_Health = 35;
		M.Damage(10);
		var seen = new HashSet<string>();
		for (int i = 0; i < 4; i++)
		{
			Game.Run("wait 0.3");
			seen.Add(I.m_HudHealthIcon.sprite.name);
		}
		Assert.Contains("heart", seen);
		Assert.Contains("heart_warning", seen);
		var sign = Pool<CartelObject>.instance.New();
		sign.transform.position = M.transform.position + new Vector3(0, 3, 0);
		Game.Run("wait 1.5");
		Assert.True(M.m_Dead);
		Assert.True(sign.m_ShockFX.activeSelf);
	}

	[Fact]
	public void GameOverShowsFloorsBanksCoinsAndShowsAds()
	{
		Game.Start(menu: false);
		PlayerPrefs.SetInt("MaxScore", 2);
		PlayerPrefs.SetInt("NGames", 3);
		Game.Run("answer yes", "wait 3");
		Game.Play();
		Game.Run("wait 3");
		M.m_Coins = 9;
		var s = Game.Run("click Pause", "click GoToGameOver", "wait 1", "screen");
		Assert.DoesNotContain("GameOver:", s);
		int floor = M.currentFloor;
		s += Game.Run("wait 1", "screen");
		Assert.Contains("GameOverFloors: " + floor + ",", s);
		Assert.Contains("GameOverBest: " + floor + ",", s);
		Assert.Contains("confetti", s);
		Assert.Contains("crown", s);
		Assert.Equal(9, PlayerPrefs.GetInt("Coins"));
		Assert.Contains("[Chartboost] interstitial shown", s);
		Assert.Contains("[GoogleMobileAds] banner", s);
		var lines = s.Split('\n').Where(l => l.StartsWith("[PlayGames]")).Select(l => l.Split(' ')).ToList();
		foreach (var id in "lb_topscore ach_reach100 ach_reach300 ach_reach500 ach_reach1313 ach_reach50NoPunch ach_play10 ach_play50 ach_play100 ach_get1000Coins ach_eliminate100Cops ach_eliminate100Soldiers".Split(' '))
			Assert.Single(lines, l => l.Contains(id));
	}

	[Fact]
	public void PlayAgainReloadsTheGameAndPlaysAtOnce()
	{
		Game.Start();
		Game.Play();
		Die();
		var old = I;
		var kept = new Object[] { SocialManager.s_Instance.gameObject, Valrolix.InAppPurchase.PurchaseManager.Instance.gameObject };
		var s = Game.Run("click GameOverPlay", "wait 3", "screen");
		Assert.True(old == null);
		Assert.True(kept[0] && kept[0] == SocialManager.s_Instance.gameObject && kept[1] == Valrolix.InAppPurchase.PurchaseManager.Instance.gameObject);
		Assert.DoesNotContain("MainMenu:", s);
		Assert.DoesNotContain("GameOver:", s);
		Assert.True(M.m_Ready);
		float y = M.transform.position.y;
		Game.Run("wait 1");
		Assert.True(M.transform.position.y > y + 2);
	}

	[Fact]
	public void PauseButtonFocusAndBackPause()
	{
		Game.Start();
		Game.Play();
		foreach (var p in new[] { "click Pause", "focus off", "back" })
		{
			Game.Run(p, "wait 0.1");
			float y = M.transform.position.y;
			Assert.Contains("PauseTitle: PAUSE", Game.Run("wait 2", "screen"));
			Assert.Equal(y, M.transform.position.y);
			Assert.DoesNotContain("PauseTitle", Game.Run("click Pause", "wait 1", "screen"));
			Assert.True(M.transform.position.y > y);
		}
	}

	[Fact]
	public void ShopBrowsesBuysAndUses()
	{
		Game.Start();
		PlayerPrefs.SetInt("Coins", 500);
		var s = Game.Run("click Shop", "screen");
		Assert.Contains("MonsterName: BRUTE, ShopCoins: 500, Monsters: 0/5", s);
		Assert.Contains("MonsterName: ROBOT MK3", Game.Run("click ShopLeft", "screen"));
		Assert.Contains("MonsterName: BRUTE", Game.Run("click ShopRight", "screen"));
		Game.Run("click Buy", "click ShopRight");
		Assert.Contains("MonsterName: KING, ShopCoins: 500, Monsters: 1/5, [ShopLeft], [ShopRight], [Buy], Price: 500", Game.Run("screen"));
		s = Game.Run("click Buy", "screen");
		Assert.Contains("ShopCoins: 0, Monsters: 2/5", s);
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("monster01,king01", PlayerPrefs.GetString("Unlocked"));
		Assert.True(I.m_MenuShopNotification.gameObject.activeSelf);
		s = Game.Run("click Use", "click CloseShop", "screen");
		Assert.Equal("king01", PlayerPrefs.GetString("Monster"));
		Assert.Contains("mesh king01", s);
		Assert.Contains("FilterTVOldMovie", s);
		Assert.DoesNotContain("Shop:", s);
		Assert.False(I.m_MenuShopNotification.gameObject.activeSelf);
	}

	[Fact]
	public void RemoveAdsUnpaidFailsAndTheButtonWorksAgain()
	{
		Game.Start();
		foreach (var (b, answer, message) in new[] { ("click RemoveAds", "answer yes", "has failed"), ("click Restore", "answer no", "has been cancelled") })
		{
			var s = Game.Run(b, b, "screen");
			Assert.Single(s.Split('\n'), l => l.StartsWith("[Unibill] purchase 001"));
			Assert.Contains("Spinner:", s);
			s = Game.Run(answer, "screen", "answer yes");
			Assert.Contains("[AndroidMessage] INFO: The purchase " + message, s);
			Assert.DoesNotContain("Spinner:", s);
			Assert.Contains("[RemoveAds]", s);
		}
		Assert.False(PlayerPrefs.HasKey("m_AdsRemoved"));
	}

	[Fact]
	public void RecordedPurchaseRemovesAdsAtBillingReady()
	{
		Game.Start(menu: false);
		Unibiller.RecordPurchase("001");
		var s = Game.Run("answer yes", "wait 3", "screen");
		Assert.Equal(1, PlayerPrefs.GetInt("m_AdsRemoved"));
		Assert.DoesNotContain("[RemoveAds]", s);
		PlayerPrefs.SetInt("NGames", 3);
		Game.Play();
		s = Die();
		Assert.DoesNotContain("[Chartboost] interstitial shown", s);
		Assert.DoesNotContain("[GoogleMobileAds] banner", s);
		Assert.DoesNotContain("[GameOverRemoveAds]", s);
	}

	[Fact]
	public void GooglePlaySignsInAndShowsWhatWasReported()
	{
		Game.Start(menu: false);
		Assert.Contains("sign-in failed", Game.Run("answer no", "wait 3"));
		Assert.Contains("[GooglePlay]", Game.Run("click Settings", "screen"));
		Assert.DoesNotContain("[GooglePlay]", Game.Run("click GooglePlay", "answer yes", "screen"));
		Game.Start(menu: false);
		Game.Run("answer no", "wait 3");
		var s = Game.Run("click Leaderboards", "answer yes");
		Assert.Contains("[GoogleAnalytics] screen Leaderboards", s);
		Assert.Contains("[PlayGames] leaderboard", s);
		Game.Play();
		int floor = M.currentFloor;
		Die();
		Assert.Contains("[PlayGames] leaderboard lb_topscore: " + floor, Game.Run("click Leaderboards"));
		Assert.Contains("ach_play10 1 steps", Game.Run("click Achievements"));
	}

	[Fact]
	public void SettingsOpenAndSoundMutesAcrossARestart()
	{
		Game.Start();
		Assert.Contains("MainSettings(open)", Game.Run("click Settings", "screen"));
		Assert.DoesNotContain("MainSettings(open)", Game.Run("click Settings", "screen"));
		Assert.Contains("[Sound](sound_off)", Game.Run("click Sound", "screen"));
		Game.Start(restart: true);
		Assert.Contains("[Sound](sound_off)", Game.Run("screen"));
		Game.Play();
		Assert.True(AudioListener.pause);
		Assert.True(Game.Get<AudioSource>(GameAudio.instance, "m_GameMusic").mute);
		Die();
		Assert.Contains("[IngameSound](sound_on)", Game.Run("click IngameSound", "screen"));
		Assert.False(AudioListener.pause);
		Assert.False(Game.Get<AudioSource>(GameAudio.instance, "m_GameMusic").mute);
	}

	[Fact]
	public void RateExitAndTweet()
	{
		Game.Start();
		Assert.Contains("[AndroidRateUsPopUp] Rate the game: Enjoying the climb?", Game.Run("click RateMyApp"));
		Game.Run("answer rated");
		Assert.Contains("BTN_CLICK/RateMyApp/RATED/0", I.m_GA.events);
		Assert.Contains("[AndroidDialog] EXIT: Are you sure?", Game.Run("back"));
		Game.Run("answer no");
		Assert.False(Engine.quit);
		Game.Play();
		int floor = M.currentFloor;
		Die();
		Assert.Contains("[OpenURL] https://twitter.com/intent/tweet?text=I+climbed+" + floor + "+floors%21+http%3A%2F%2Flink.example%2Fapp&lang=EN", Game.Run("click Twitter", "wait 0.1"));
		System.Environment.SetEnvironmentVariable("SHARE_SERVICES", "Twitter");
		var s = Game.Run("click Twitter", "wait 0.1");
		Assert.Contains("[Native] Twitter share sheet: I climbed " + floor + " floors!", s);
		Assert.DoesNotContain("[OpenURL]", s);
		Assert.Contains("[AndroidDialog] EXIT", Game.Run("back"));
		Assert.Contains("[Application] quit", Game.Run("answer yes"));
		Assert.True(Engine.quit);
	}

	[Theory]
	[InlineData("es_ES.UTF-8", "Valora el juego", "PlayLabel: JUGAR", "He+subido", "ES", "ES")]
	[InlineData("en_US.UTF-8", "Rate the game", "PlayLabel: PLAY", "I+climbed", "EN", "EN")]
	[InlineData("fr_FR.UTF-8", "Rate the game", "PlayLabel: PLAY", "I+climbed", "EN", "ES")]
	public void LocalizationFollowsTheSystemLanguage(string lang, string rate, string label, string tweet, string code, string tagline)
	{
		Game.Start(lang: lang);
		var s = Game.Run("screen", "click RateMyApp");
		Assert.Contains(label, s);
		Assert.Contains("Tagline" + tagline, s);
		Assert.DoesNotContain("Tagline" + (tagline == "EN" ? "ES" : "EN"), s);
		Assert.Contains("[AndroidRateUsPopUp] " + rate, s);
		Game.Play();
		Die();
		s = Game.Run("click Twitter", "wait 0.1");
		Assert.Contains(tweet, s);
		Assert.Contains("&lang=" + code, s);
	}

	[Fact]
	public void DevButtonsGiveMoneyAndDeleteData()
	{
		Game.Start();
		Game.Run("click GimmeDaMoney", "click GimmeDaMoney");
		Assert.Equal(2000, PlayerPrefs.GetInt("Coins"));
		Game.Run("click Settings", "click Sound");
		Game.Run("click DeleteData", "wait 1");
		Assert.False(PlayerPrefs.HasKey("Coins"));
		Assert.False(PlayerPrefs.HasKey("SoundMuted"));
		Assert.Contains("bank 0, best 0", Game.Run("answer yes", "wait 3", "screen"));
	}

	[Fact]
	public void DecorMoves()
	{
		Game.Start();
		Assert.Equal("leaderboards_android_pressed", I.m_MenuLeaderboardButton.spriteState.pressedSprite.name);
		Assert.Contains("[Leaderboards](leaderboards_android)", Game.Run("screen"));
		var logo = I.m_LogoAnimator.transform;
		var at = logo.position;
		logo.SendMessage("Shake");
		Game.Run("wait 0.1");
		Assert.NotEqual(at, logo.position);
		Game.Run("wait 0.2");
		Assert.Equal(at, logo.position);
		Game.Run("click Shop", "wait 1");
		Assert.NotEqual(0f, PreviewManager.instance.transform.eulerAngles.y);
		Game.Run("click CloseShop", "click Play", "wait 1");
		Assert.Contains("Hint(hint_tap)", Game.Run("screen"));
		Assert.Contains("Hint(hint_swipe)", Game.Run("wait 1", "screen"));
		Game.Run("click TutorialPlay");
		M.Damage(200);
		Game.Run("wait 0.1");
		var confetti = Game.Get<GameObject>(I, "m_Confetti");
		Assert.True(confetti.activeSelf);
		Game.Run("wait 1.5");
		var star = Object.FindObjectOfType<Star>().transform;
		var z = new HashSet<float>();
		for (int i = 0; i < 4; i++)
		{
			Game.Run("wait 0.15");
			z.Add(star.localEulerAngles.z);
		}
		Assert.True(z.Count > 2);
		Game.Run("wait 1");
		Assert.False(confetti.activeSelf);
	}

	[Fact]
	public void AnalyticsTrackLaunchScreensAndEvents()
	{
		Game.Start();
		Assert.Contains("launch 000000000", AppsFlyer.tracked);
		Game.Run("click RateMyApp", "answer remind", "click RemoveAds", "answer no", "answer yes");
		Game.Play();
		Game.Run("click Pause", "click Pause");
		Die();
		Game.Run("click Twitter");
		Assert.Equal(new[] { "Pause", "GameOver" }, I.m_GA.screens);
		Assert.Equal(new[] { "BTN_CLICK/RateMyApp//0", "BTN_CLICK/RateMyApp/REMIND/0", "BTN_CLICK/RemoveAdsBtn//0", "BTN_CLICK/PublishTwitter//0" }, I.m_GA.events);
		Assert.Equal(AnalyticsResult.Ok, Analytics.Log("climb", new Dictionary<string, object> { { "floor", 3 } }));
		Assert.Equal("climb", UnityAnalytics.events.Single().Key);
	}

	// A sign knocked loose by an uberpowered monster comes back from its pool kinematic.
	[Fact]
	public void PooledSignIsKinematicAgain()
	{
		Game.Start();
		Game.Play();
		M.m_Uberpowered = true;
		var sign = Pool<CartelObject>.instance.New();
		var body = sign.GetComponent<Rigidbody>();
		sign.SendMessage("OnCollided");
		Assert.False(body.isKinematic);
		Pool<CartelObject>.instance.Store(sign);
		Assert.Same(sign, Pool<CartelObject>.instance.New());
		Assert.True(body.isKinematic);
		Assert.False(body.useGravity);
		Assert.False(M.m_Dead);
	}
}
