/*
 * Builds the game's content in code. Register creates template objects for monsters, building
 * chunks, pickups, signs, people and effects, then registers builders for the Loader and Game
 * scenes; Launch does this and loads scene 0. Builders create GameObjects, add components and fill
 * their fields by name through reflection (Set, Get, With), so every field name passed must match
 * a field of that component or one of its base classes. Templates are kept in static fields
 * because BuildGame hands them to pools, so Register must run before either scene builds. s_Pools
 * is also read by Commands.Screen.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valrolix.InAppPurchase;

public static class Scenes
{
	/// <summary>
	/// Floor height. It is used as the chunk height, the chunk render centre (H/2) and the
	/// monster's m_FloorHeight, which keeps the three in step.
	/// </summary>
	const float H = 3f;
	/// <summary>
	/// Brick objects go on this layer, and the Puncher mask 1 &lt;&lt; BrickLayer lets fists hit
	/// only this layer.
	/// </summary>
	const int BrickLayer = 8;
	/// <summary>
	/// DeclaredOnly makes each GetField call look at one type, so Field walks the base chain itself
	/// and finds private fields declared in base classes.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	/// <summary>
	/// Ids and Names pair by index; Names[i] becomes the preview name of Ids[i].
	/// </summary>
	static readonly string[] Ids = { "monster01", "king01", "robot01", "robot02", "robot03" };
	static readonly string[] Names = { "Brute", "King", "Robot Mk1", "Robot Mk2", "Robot Mk3" };
	static Font s_Font;
	static Chunk[] s_Chunks;
	static Coin s_Coin;
	static Heart s_Heart;
	static Bullet s_Bullet;
	static CartelObject s_Sign;
	static Hammer s_Hammer;
	static Fire s_Fire;
	static Police s_Police;
	static Militar s_Militar;
	static People s_People;
	static Flameguy s_Flameguy;
	static HighscoreObject s_Marker;
	static DeadEffect s_Effect;
	internal static Transform s_Pools;

	/// <summary>
	/// The derived type is searched first, so a field there hides a base field of the same name. If
	/// no type in the chain has the field, it throws MissingFieldException naming the runtime type.
	/// </summary>
	static FieldInfo Field(object o, string f)
	{
		for (var t = o.GetType(); t != null; t = t.BaseType)
		{
			var fi = t.GetField(f, All);
			if (fi != null) return fi;
		}
		throw new System.MissingFieldException(o.GetType().Name, f);
	}

	internal static void Set(object o, string f, object v)
	{
		var fi = Field(o, f);
		// Primitive targets go through Convert.ChangeType, so an int like 1 can fill a float field
		// as 1f. Other field types get the value as is, which is why the LayerMask for the puncher
		// is cast before it is passed.
		fi.SetValue(o, v is System.IConvertible && fi.FieldType.IsPrimitive ? System.Convert.ChangeType(v, fi.FieldType) : v);
	}

	internal static object Get(object o, string f) { return Field(o, f).GetValue(o); }

	/// <summary>
	/// kv alternates field names and values, e.g. ("damage", 10, "lifetime", 2f). An odd length
	/// fails on the last name.
	/// </summary>
	static T With<T>(this T o, params object[] kv)
	{
		for (int i = 0; i < kv.Length; i += 2) Set(o, (string)kv[i], kv[i + 1]);
		return o;
	}

	/// <summary>
	/// Returns the filled component, so it can be nested as a value inside another With list.
	/// </summary>
	static T Add<T>(this GameObject g, params object[] kv) where T : Component { return g.AddComponent<T>().With(kv); }

	/// <summary>
	/// Parented without keeping world position, so x, y, z are local to p. Passing on = false
	/// leaves the object inactive.
	/// </summary>
	static GameObject Go(string n, Object p = null, float x = 0, float y = 0, float z = 0, bool on = true)
	{
		var g = new GameObject(n);
		if (p) g.transform.SetParent(Tr(p), false);
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(on);
		return g;
	}

	static GameObject Prefab(string n, bool on)
	{
		var g = new GameObject(n);
		Engine.MakePrefab(g);
		g.SetActive(on);
		return g;
	}

	/// <summary>
	/// Accepts a GameObject or a Component; anything else fails the cast.
	/// </summary>
	static Transform Tr(Object p)
	{
		var g = p as GameObject;
		return g ? g.transform : ((Component)p).transform;
	}

	static Material Mat(string n) { return new Material { name = n }; }
	static Sprite S(string n) { return new Sprite { name = n }; }

	/// <summary>
	/// Gives the object a box of the given size, lifted cy above its pivot, with its own material
	/// named after the object. For example, a 1.2-tall person box with cy .6 stands on its pivot.
	/// </summary>
	static MeshRenderer Rend(GameObject g, float x, float y, float z, float cy = 0)
	{
		var r = g.AddComponent<MeshRenderer>();
		r.size = new Vector3(x, y, z);
		r.center = new Vector3(0, cy, 0);
		r.sharedMaterial = Mat(g.name);
		return r;
	}

	static AudioSource Src(GameObject g, bool loop = false)
	{
		var s = g.AddComponent<AudioSource>();
		s.loop = loop;
		return s;
	}

	/// <summary>
	/// Creates an inactive child particle effect lasting d.
	/// </summary>
	static GameObject Fx(string n, Object p, float y = 0, float d = 1)
	{
		var g = Go(n, p, 0, y, 0, false);
		g.Add<ParticleSystem>("duration", d);
		return g;
	}

	// Registers the scenes and loads the Loader: the load, then its first frame, which asks for the sign-in on a first launch.
	public static void Launch()
	{
		Register();
		Application.LoadLevel(0);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// Templates are made first so the scene builders registered at the end can hand them out. Each
	/// monster id gets a mesh template and a separate preview template, registered under
	/// "Monsters/Meshes/" and "Monsters/Previews/" plus the id.
	/// </summary>
	static void Register()
	{
		s_Font = new Font("Arial");
		for (int i = 0; i < Ids.Length; i++)
		{
			var m = Prefab(Ids[i], true);
			m.AddComponent<Animator>();
			// The crown pivot sits at 1.1, the same height as the Crown object built under the
			// monster in BuildGame.
			m.Add<MonsterMesh>("monsterRenderer", Rend(Go("Body", m), .6f, 2, .6f), "m_CrownPivot", Go("CrownPivot", m, 0, 1.1f).transform);
			Engine.RegisterResource("Monsters/Meshes/" + Ids[i], m);
			Engine.RegisterResource("Monsters/Previews/" + Ids[i], Prefab(Ids[i], true).Add<Preview>("monsterName", Names[i]).gameObject);
		}
		// Index 0 is the plain Street chunk and index 1 is the Floor with props; Building receives
		// them in this order.
		s_Chunks = new[] { MakeChunk("Street", false), MakeChunk("Floor", true) };
		s_Coin = Hud<Coin>("Coin");
		s_Heart = Hud<Heart>("Heart");
		var b = Prefab("Bullet", false);
		Rend(b, .2f, .2f, .2f);
		b.Add<Rigidbody>("useGravity", false);
		b.Add<SphereCollider>("radius", .1f);
		s_Bullet = b.Add<Bullet>("damage", 10, "lifetime", 2f);
		s_Sign = Sign<CartelObject>("Sign");
		s_Hammer = Sign<Hammer>("Hammer");
		var f = Prefab("Fire", false);
		Rend(f, .6f, .6f, .3f);
		f.AddComponent<ParticleSystem>();
		s_Fire = f.Add<Fire>("damage", 20);
		// Civilians heal 10. Police, Militar and Flameguy heal 0 but carry 5, 10 and 15 coins and
		// 1, 2 and 3 shots.
		s_People = Person<People>("People", 10);
		s_Police = Person<Police>("Police", 0, "coins", 5, "shots", 1);
		s_Militar = Person<Militar>("Militar", 0, "coins", 10, "shots", 2);
		s_Flameguy = Person<Flameguy>("Flameguy", 0, "coins", 15, "shots", 3);
		var h = Prefab("HighscoreMarker", false);
		Rend(h, 4, .1f, .2f);
		s_Marker = h.AddComponent<HighscoreObject>();
		var e = Prefab("DeadEffect", false);
		e.AddComponent<ParticleSystem>();
		s_Effect = e.AddComponent<DeadEffect>();
		Engine.RegisterScene("Loader", 0, BuildLoader);
		Engine.RegisterScene("Game", 1, BuildGame);
	}

	/// <summary>
	/// A chunk is 4 wide, H tall and 1 deep, with its render box centred H/2 up and .5 forward. The
	/// loop runs s = -1 for Left and s = 1 for Right, mirroring every x, and fills Cartel fields
	/// whose names embed the side, such as m_BricksLeft.
	/// </summary>
	static Chunk MakeChunk(string n, bool props)
	{
		var g = Prefab(n, true);
		Rend(g, 4, H, 1, H / 2).center.z = .5f;
		g.Add<BuildingSkinnable>("skinIndex", new[] { 0 });
		var ch = g.Add<Chunk>("size", new Vector3(4, H, 1));
		var ca = g.AddComponent<Cartel>();
		for (int s = -1; s <= 1; s += 2)
		{
			string side = s < 0 ? "Left" : "Right";
			var b = Go("Bricks" + side, g, .6f * s, H / 2, .2f);
			b.layer = BrickLayer;
			Rend(b, .8f, 2.4f, .4f);
			b.Add<BoxCollider>("size", new Vector3(.8f, 2.4f, .4f), "isTrigger", true);
			// Each brick block gets its own coin spawn half a unit in front and an empty spread
			// list.
			Set(ca, "m_Bricks" + side, b.Add<Bricks>("m_Normal", 1, "m_Broken", 2, "coins", 2, "m_CoinSpawn", Go("CoinSpawn", b, 0, 0, -.5f).transform, "m_SpreadList", new List<GameObject>()));
			Set(ca, "m_Cartel" + side + "Pivot", Go("Cartel" + side, g, 1.5f * s, 2.2f).transform);
			// Sign and hammer pivots share one spot, 1.5 out and 2.2 up.
			Set(ca, "m_Hammer" + side + "Pivot", Go("Hammer" + side, g, 1.5f * s, 2.2f).transform);
			Set(ca, "m_Fire" + side + "Pivot", Go("Fire" + side, g, .6f * s, 1.2f, .5f).transform);
			Set(ca, "m_Police" + side + "Pivot", Go("Police" + side, g, .6f * s, .9f, .6f).transform);
			Set(ca, "m_People" + side + "Pivot", Go("People" + side, g, .6f * s, .9f, .6f).transform);
		}
		var list = new List<Prop>();
		// Only the Floor chunk gets props: an Antenna at x -1 and a Balcony at x 1, near the top
		// and inactive. Each has its own normal material and a separate Highscore material.
		if (props)
			foreach (var p in new[] { "Antenna", "Balcony" })
			{
				var pg = Go(p, g, p == "Antenna" ? -1 : 1, H - .3f, .3f, false);
				list.Add(new Prop().With("m_GameObject", pg, "m_Rate", .25f, "m_NormalMaterial", Rend(pg, .3f, .6f, .3f).sharedMaterial, "m_HighscoreMaterial", Mat("Highscore")));
			}
		// Set even when the list is empty, so Street ends up with an empty array.
		Set(ch, "m_Props", list.ToArray());
		return ch;
	}

	/// <summary>
	/// Makes an inactive template with a sprite named after n in lower case. HudObject is added
	/// before T, since Coin and Heart look it up in Awake.
	/// </summary>
	static T Hud<T>(string n) where T : Component
	{
		var g = Prefab(n, false);
		g.AddComponent<Image>().sprite = S(n.ToLower());
		g.AddComponent<HudObject>();
		return g.AddComponent<T>();
	}

	/// <summary>
	/// A kinematic, gravity-free body with a box collider, two equal renderer halves A and B, and a
	/// Shock effect.
	/// </summary>
	static T Sign<T>(string n) where T : CartelObject
	{
		var g = Prefab(n, false);
		g.Add<BoxCollider>("size", new Vector3(1, .6f, .8f));
		g.Add<Rigidbody>("isKinematic", true, "useGravity", false);
		return g.Add<T>("m_Renderers", new[] { Rend(Go(n + "A", g), 1, .6f, .8f), Rend(Go(n + "B", g), 1, .6f, .8f) }, "m_ShockFX", Fx("Shock", g));
	}

	/// <summary>
	/// Only Police-derived types get a hand, a weapon pivot and shooting settings. kv is applied
	/// after those settings, so it can override them, and it is ignored for plain People.
	/// </summary>
	static T Person<T>(string n, int heal, params object[] kv) where T : People
	{
		var g = Prefab(n, false);
		Rend(g, .5f, 1.2f, .3f, .6f);
		var p = g.Add<T>("heal", heal, "m_ParticlesPivot", Go("Particles", g, 0, .6f).transform, "source", Src(g));
		if (p is Police)
		{
			var hand = Go("Hand", g, 0, .9f);
			p.With("m_Hand", hand.transform, "m_WeaponPivot", Go("Weapon", hand, 0, 0, .5f).transform, "m_UpdateFrequency", 6f, "bulletSpeed", 6f, "shotsDelay", .25f);
			p.With(kv);
		}
		return p;
	}

	/// <summary>
	/// Puts a pool object named after the component type under s_Pools, holding the template and a
	/// preload count. s_Pools must already be set.
	/// </summary>
	static void MakePool<P, T>(T prefab, int n) where P : Pool<T> where T : Component
	{
		Go(typeof(T).Name, s_Pools).Add<P>("m_Object", prefab, "preload", n);
	}

	/// <summary>
	/// Each achievement name also serves as its iOS id, and its Android id adds a prefix, e.g.
	/// "play10" becomes "ach_play10". The leaderboard follows the same pattern with "lb_".
	/// </summary>
	static void BuildLoader()
	{
		var a = new List<SocialManager.Achievement>();
		foreach (var n in "reach100 reach300 reach500 reach1313 reach50NoPunch play10 play50 play100 get1000Coins eliminate100Cops eliminate100Soldiers buyNewCharacter".Split(' '))
			a.Add(new SocialManager.Achievement { name = n, iosId = n, androidId = "ach_" + n });
		Go("SocialManager").Add<SocialManager>("m_Achievements", a.ToArray(), "m_Leaderboards", new[] { new SocialManager.Leaderboard { name = "topscore", iosId = "topscore", androidId = "lb_topscore" } });
		Go("PurchaseManager").AddComponent<PurchaseManager>();
		Go("AppsFlyer").Add<AppsFlyerDelegate>("devKey", "dev-key-0000", "appStoreId", "000000000");
		Go("Analytics").Add<Analytics>("appId", "analytics-app-0000");
		Go("Advertisements").AddComponent<Advertisements>();
		Go("Loader").Add<Loader>("m_Level", "Game");
	}

	static GameObject U(string n, Object p, bool on = true)
	{
		var g = new GameObject(n, typeof(RectTransform));
		if (p) g.transform.SetParent(Tr(p), false);
		g.SetActive(on);
		return g;
	}

	static RectTransform R(Object c) { return (RectTransform)Tr(c); }

	static Transform Cv(string n, Object p, bool on = true)
	{
		var g = U(n, p, on);
		g.AddComponent<Canvas>();
		return g.transform;
	}

	/// <summary>
	/// s is the initial text. With key set, a LocalizedAsset also targets the text.
	/// </summary>
	static Text Txt(Object p, string n, string s, bool key = false)
	{
		var g = U(n, p);
		var t = g.AddComponent<Text>();
		t.text = s;
		t.font = s_Font;
		if (key) g.Add<LocalizedAsset>("localizeTarget", t);
		return t;
	}

	static Image Img(Object p, string n, string sprite, bool on = true)
	{
		var i = U(n, p, on).AddComponent<Image>();
		if (sprite != null) i.sprite = S(sprite);
		return i;
	}

	/// <summary>
	/// The Image is added before the Button, and Commands.Walk reads that image's sprite for
	/// buttons.
	/// </summary>
	static Button Btn(Object p, string n, UnityAction a)
	{
		var g = U(n, p);
		g.AddComponent<Image>();
		var b = g.AddComponent<Button>();
		b.onClick.AddListener(a);
		return b;
	}

	/// <summary>
	/// The Animator lets Commands.Walk report the panel as open. The sound button's name is passed
	/// in so the main and in-game panels can name theirs differently.
	/// </summary>
	static SettingsUI Panel(Object p, string n, string sound, UnityAction snd, Interface ifc, bool on)
	{
		var g = U(n, p, on);
		g.AddComponent<Animator>();
		Txt(g, n + "Title", "SETTINGS", true);
		return g.Add<SettingsUI>("m_GooglePayBtn", Btn(g, "GooglePlay", ifc.ConnectToGooglePlay), "m_GoogleAchievementBtn", Btn(g, "Achievements", ifc.AchievementsBtnClicked), "m_soundBtn", Btn(g, sound, snd),
			"m_soundNormalSprite", S("sound_on"), "m_soundPressedSprite", S("sound_on_pressed"), "m_noSoundNormalSprite", S("sound_off"), "m_noSoundPressedSprite", S("sound_off_pressed"));
	}

	/// <summary>
	/// UI is split into three CanvasGroup levels: Level0 holds the menu, HUD and game over, Level1
	/// the shop, and Level2 the spinner. Interface is created first because the buttons need its
	/// methods as listeners, and its fields are filled only at the end, once every piece exists.
	/// </summary>
	static void BuildGame()
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		Go("CatalogManager").AddComponent<CatalogManager>();
		var ga = Go("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
		var ifc = Go("Interface").AddComponent<Interface>();
		var uiCam = Go("UICamera", null, 0, 0, -10).AddComponent<Camera>();
		uiCam.orthographic = true;
		var ui = U("UI", null);
		var l0 = U("Level0", ui).AddComponent<CanvasGroup>();

		var mm = Cv("MainMenu", l0);
		var logo = Img(mm, "Logo", "logo").gameObject;
		var logoAnim = logo.AddComponent<Animator>();
		logo.Add<Logo>("m_TweenTarget", logo.transform);
		logo.AddComponent<LogoIntro>();
		var tag = U("Tagline", mm);
		tag.Add<SpecialLocalization>("objectEN", Img(tag, "TaglineEN", "tagline_en").gameObject, "objectES", Img(tag, "TaglineES", "tagline_es").gameObject);
		var play = Btn(mm, "Play", ifc.Play);
		Txt(play, "PlayLabel", "PLAY", true);
		var shop = Btn(mm, "Shop", ifc.OpenShop);
		var note = Img(shop, "ShopNotification", "badge", false);
		var lb = Btn(mm, "Leaderboards", ifc.OpenLeaderboards);
		lb.gameObject.Add<ButtonSpriteChanger>("m_androidNormalSprite", S("leaderboards_android"), "m_androidPressedSprite", S("leaderboards_android_pressed"), "m_iosNormalSprite", S("leaderboards_ios"), "m_iosPressedSprite", S("leaderboards_ios_pressed"));
		var setb = Btn(mm, "Settings", ifc.SettingsButtonPressed);
		var rate = Btn(mm, "RateMyApp", ifc.RateMyApp);
		var ads = Btn(mm, "RemoveAds", ifc.RemoveAdsBtnClicked);
		var ms = Panel(mm, "MainSettings", "Sound", ifc.SoundBtnClicked, ifc, true);
		Btn(ms, "Restore", ifc.RestorePurchaseBtnClicked);
		var dev = new[] { Btn(mm, "GimmeDaMoney", ifc.GimmeDaMoney), Btn(mm, "DeleteData", ifc.DeleteData) };

		var hud = Cv("InGame", l0);
		var bg = Img(hud, "HudBackground", null);
		var coinIcon = Img(hud, "CoinsIcon", "coin");
		var coins = Txt(hud, "Coins", "0");
		var heart = Img(hud, "HealthIcon", "heart");
		var life = U("Life", hud).AddComponent<Slider>();
		var floorsHeader = Txt(hud, "FloorsHeader", "FLOORS", true);
		var floors = Txt(hud, "Floors", "0");
		var pause = Btn(hud, "Pause", ifc.Pause);
		var pm = U("PauseMenu", hud, false);
		var pmBack = Img(pm, "PauseBackground", null);
		// Anchors from 0 to 1 stretch the pause menu and its background over the whole parent.
		R(pm).anchorMin = R(pmBack).anchorMin = Vector2.zero;
		R(pm).anchorMax = R(pmBack).anchorMax = Vector2.one;
		Txt(pm, "PauseTitle", "PAUSE", true);
		// Resume calls the same handler as the Pause button.
		Btn(pm, "Resume", ifc.Pause);
		Btn(pm, "GoToGameOver", ifc.GoToGameOver);
		var pauseRate = Btn(pm, "RateMyApp", ifc.RateMyApp);
		var tp = U("Tutorial", hud, false);
		var ts = U("TutorialScreen", tp, false);
		Txt(ts, "TutorialTitle", "TUTORIAL", true);
		Img(ts, "Hint", null).gameObject.Add<ImageSwap>("m_Sprites", new[] { S("hint_tap"), S("hint_swipe") }, "time", 1f);
		var tutPlay = Btn(ts, "TutorialPlay", ifc.DoneTutorial);
		var igs = Panel(hud, "IngameSettingsPanel", "IngameSound", ifc.IngameSoundBtnClicked, ifc, false);
		Btn(igs, "IngameSettings", ifc.IngameSettingsButtonPressed);

		var go = Cv("GameOver", l0, false);
		Txt(go, "GameOverTitle", "GAME_OVER", true);
		Txt(go, "FloorsLabel", "FLOORS", true);
		var goFloors = Txt(go, "GameOverFloors", "0");
		Txt(go, "BestLabel", "BEST", true);
		var goBest = Txt(go, "GameOverBest", "0");
		Img(go, "Star", "star").gameObject.Add<Star>("angle", 15f, "time", .5f);
		var goPlay = Btn(go, "GameOverPlay", ifc.Play);
		var tw = Btn(go, "Twitter", ifc.PublishOnTwitter);
		// The game-over screen gets its own Shop button and badge; the badge starts hidden, like
		// the menu's.
		var goNote = Img(Btn(go, "Shop", ifc.OpenShop), "ShopNotification", "badge", false);
		var goAds = Btn(go, "GameOverRemoveAds", ifc.RemoveAdsBtnClicked);
		Btn(go, "Leaderboards", ifc.OpenLeaderboards);

		var l1 = U("Level1", ui).AddComponent<CanvasGroup>();
		var sh = Cv("Shop", l1, false);
		Txt(sh, "ShopTitle", "SHOP", true);
		var stage = U("Stage", sh);
		stage.Add<Rotator>("speed", 45f);
		var pv = stage.AddComponent<PreviewManager>();
		// PreviewManager's fields are public, so they are assigned directly rather than through
		// With.
		pv.text = Txt(sh, "MonsterName", "");
		pv.coins = Txt(sh, "ShopCoins", "0");
		pv.monsters = Txt(sh, "Monsters", "0/0");
		Btn(sh, "ShopLeft", pv.MoveLeft);
		Btn(sh, "ShopRight", pv.MoveRight);
		pv.buy = Btn(sh, "Buy", pv.Buy);
		pv.buyText = Txt(pv.buy, "Price", "0");
		pv.play = Btn(sh, "Use", pv.UseCurrent);
		Btn(sh, "CloseShop", ifc.CloseShop);

		var l2 = U("Level2", ui).AddComponent<CanvasGroup>();
		var sp = Cv("Spinner", l2, false);
		Img(sp, "SpinnerIcon", "spinner");

		var confetti = Go("Confetti", null, 0, 0, 0, false);
		confetti.Add<ParticleSystem>("duration", 2f);
		confetti.Add<CFX_AutoDestructShuriken>("OnlyDeactivate", true);

		// Every name here must match a field of Interface. m_MenuHiddenButtons collects six rects,
		// and the HUD life slider runs to m_HudLifeMax 100.
		ifc.With("m_UiCamera", uiCam, "m_DevButtons", dev, "m_MainMenu", mm.GetComponent<Canvas>(), "m_InGame", hud.GetComponent<Canvas>(), "m_GameOver", go.GetComponent<Canvas>(),
			"m_Shop", sh.GetComponent<Canvas>(), "m_Spinner", sp.GetComponent<Canvas>(), "m_Level0", l0, "m_Level1", l1, "m_Level2", l2,
			"m_PlayButton", play, "m_LogoAnimator", logoAnim, "m_MenuHiddenButtons", new[] { R(shop), R(lb), R(setb), R(rate), R(ads), R(ms) },
			"m_MenuLeaderboardButton", lb, "m_RateMyApp", rate, "m_RemoveAdsBtn", ads, "m_MenuShopNotification", note,
			"m_MainSettingsAnimator", ms.GetComponent<Animator>(), "m_MainSettingsUI", ms, "m_IngameSettingsAnimator", igs.GetComponent<Animator>(), "m_IngameSettingsUI", igs,
			"m_HudBackground", bg, "m_HudBackgroundColor", new Color(0, 0, 0, .5f), "m_HudBackgroundColorWarning", new Color(1, 0, 0, .5f),
			"m_HudHeartIconSprite", heart.sprite, "m_HudHeartIconSpriteWarning", S("heart_warning"), "m_HudCoinsIcon", coinIcon, "m_HudHealthIcon", heart,
			"m_HudCoins", coins, "m_HudCoinsSpeed", 5f, "m_HudFloors", floors, "m_HudFloorsHeader", floorsHeader, "m_HudLifeSlider", life, "m_HudLifeMax", 100f, "m_HudLifeSpeed", 5f,
			"m_HudPauseMenu", R(pm), "m_HudTutorialScreenParent", R(tp), "m_HudTutorialScreen", R(ts), "m_TutorialPlayButton", tutPlay, "m_HudPauseButton", pause, "m_HudPauseRateMyApp", pauseRate,
			"m_GameOverFloors", goFloors, "m_GameOverTotalFloors", goBest, "m_GameOverDelay", 1.5f, "m_GameOverPlayButton", goPlay, "m_GameOverTwitterButton", tw,
			"m_Confetti", confetti, "m_GameOverShopNotification", goNote, "m_GameOverAdsBtn", goAds, "m_GA", ga, "m_GamesUntilAds", 4);

		var st = Go("Settings");
		st.AddComponent<Settings>();
		st.AddComponent<FingerGesturesRecognizer>();
		var au = Go("GameAudio");
		au.Add<GameAudio>("m_MenuMusic", Src(au, true), "m_GameMusic", Src(au, true), "m_GameOverSound", Src(au));
		// The ground box is 100 tall and centred at -50, so its top sits at y 0.
		Go("Ground", null, 0, -50).Add<BoxCollider>("size", new Vector3(20, 100, 20));

		// Starts at the same spot as the first jump node and is turned 90 degrees about y.
		var mg = Go("Monster", null, -2.5f, 1, -3);
		mg.tag = "Player";
		mg.transform.rotation = Quaternion.Euler(0, 90, 0);
		mg.Add<CharacterController>("radius", .3f, "height", 2f);
		var fists = Go("Fists", mg);
		var fistL = Go("FistL", fists, 0, .3f, .6f).Add<SphereCollider>("radius", .35f, "isTrigger", true);
		var fistR = Go("FistR", fists, 0, .8f, .6f).Add<SphereCollider>("radius", .35f, "isTrigger", true);
		var crown = Go("Crown", mg, 0, 1.1f, 0, false);
		Rend(crown, .5f, .3f, .5f);
		// The speed curve has keys at 0, 100 and 500 with values 3, 4.5 and 7.5, so a value around
		// 300 falls between 4.5 and 7.5.
		mg.Add<Monster>("defaultMonsterId", Ids[0], "m_SpeedCurve", new AnimationCurve(new Keyframe(0, 3), new Keyframe(100, 4.5f), new Keyframe(500, 7.5f)),
			"m_ShootPivot", Go("ShootPivot", mg, 0, .5f).transform, "m_Puncher", fists.Add<Puncher>("m_Colliders", new[] { fistL, fistR }, "m_PunchMask", (LayerMask)(1 << BrickLayer), "m_PunchSource", Src(fists)),
			"m_Acceleration", .05f, "m_DamageFX", Fx("DamageFX", mg, .5f), "m_HealFX", Fx("HealFX", mg, .5f), "m_FloorHeight", H, "m_DeathDelay", .5f, "m_ShockTime", .5f,
			"m_HitAudioSource", Src(mg), "m_DeadAudioSource", Src(mg), "m_Hit2AudioSource", Src(mg), "m_Dead2AudioSource", Src(mg), "m_Crown", crown.AddComponent<Crown>(),
			"m_JumpNodes", new[] { new Vector3(-2.5f, 1, -3), new Vector3(-2.3f, 2.5f, -2), new Vector3(-1.8f, 2.5f, -1), new Vector3(-1.5f, 1, 0) },
			"m_Fireworks", Fx("Fireworks", mg, 2, 2), "m_WarnAt", 30);

		// The rig follows the monster's height while the camera inside it takes its local pose
		// from one of two pivots.
		var gc = Go("GameCamera", null, 0, 1);
		var cg = Go("MainCamera", gc, -1, .5f, -9);
		cg.tag = "MainCamera";
		var cam = cg.AddComponent<Camera>();
		// Five filters go on the main camera, and Commands.Screen lists whichever are enabled.
		var fx = cg.AddComponent<ActiveFX>();
		fx.aux1 = cg.AddComponent<FilterGrayScale>();
		fx.aux2 = cg.AddComponent<FilterTVOldMovie>();
		fx.aux3 = cg.AddComponent<FilterPixelated>();
		fx.aux4 = cg.AddComponent<FilterArcade>();
		fx.aux5 = cg.AddComponent<FilterChromatical>();
		gc.Add<GameCamera>("m_Camera", cam, "m_MainPivot", Go("MainPivot", gc, 0, 2, -12).transform, "m_SecondaryPivot", Go("MenuPivot", gc, -1, .5f, -8).transform);
		var sky = new Gradient();
		// Gradient keys at 0, .5 and 1; the sky starts at the first key's colour, and Sky is given
		// maxFloor 100.
		sky.SetKeys(new[] { new GradientColorKey(new Color(.45f, .7f, 1), 0), new GradientColorKey(new Color(1, .55f, .3f), .5f), new GradientColorKey(new Color(.1f, .05f, .25f), 1) }, new[] { new GradientAlphaKey(1, 0) });
		cam.backgroundColor = sky.Evaluate(0);
		Go("Sky").Add<Sky>("gameCamera", cam, "maxFloor", 100, "gradient", sky);

		// Event keys begin at floors 0, 5, 15 and 30; the gap drops to 1 from floor 30.
		Go("Building").Add<Building>("m_Skins", new[] { Skin("Wall"), Skin("Bricks"), Skin("BrokenBricks") }, "zigzagChance", .3f, "events", new[] {
			new EventKey { floor = 0, gap = 2 },
			new EventKey { floor = 5, gap = 2, exteriorChance = .5f, interiorChance = .3f, police = .4f, girl = .6f },
			new EventKey { floor = 15, gap = 2, exteriorChance = .5f, interiorChance = .5f, fire = .25f, police = .25f, militar = .25f, girl = .25f },
			new EventKey { floor = 30, gap = 1, exteriorChance = .6f, overrideChance = .5f, flameguys = .5f, hammers = .5f, interiorChance = .6f, fire = .25f, police = .25f, militar = .25f, girl = .25f } },
			"m_Chunks", s_Chunks, "m_PreloadChunks", 6, "m_UpperMargin", 2, "m_LowerMargin", 1, "m_UpdateFrequency", .2f);

		// Assigned before any MakePool call, because every pool is parented here.
		s_Pools = Go("Pools").transform;
		MakePool<CoinPool, Coin>(s_Coin, 20);
		MakePool<HeartPool, Heart>(s_Heart, 10);
		MakePool<BulletPool, Bullet>(s_Bullet, 10);
		MakePool<CartelPool, CartelObject>(s_Sign, 4);
		MakePool<HammerPool, Hammer>(s_Hammer, 2);
		MakePool<FirePool, Fire>(s_Fire, 4);
		MakePool<PolicePool, Police>(s_Police, 4);
		MakePool<MilitarPool, Militar>(s_Militar, 4);
		MakePool<PeoplePool, People>(s_People, 4);
		MakePool<FlameguyPool, Flameguy>(s_Flameguy, 4);
		MakePool<HighscoreObjectPool, HighscoreObject>(s_Marker, 1);
		MakePool<DeadEffectPool, DeadEffect>(s_Effect, 4);
	}

	/// <summary>
	/// One material plus two 64x64 textures named with _a and _b suffixes.
	/// </summary>
	static SkinnableMaterial Skin(string n)
	{
		return new SkinnableMaterial { material = Mat(n), textures = new Texture[] { new Texture2D(64, 64) { name = n + "_a" }, new Texture2D(64, 64) { name = n + "_b" } } };
	}
}

/// <summary>
/// Sends its three messages at 0.5, 1.0 and 1.5 seconds after start. It sends at most one per
/// frame, so a long frame pushes each later step back by a frame.
/// </summary>
public class LogoIntro : MonoBehaviour
{
	float m_Time;
	int m_Step;

	void Update()
	{
		m_Time += Time.deltaTime;
		if (m_Step < 3 && m_Time >= .5f + m_Step * .5f)
			SendMessage(new[] { "JumpToBuilding", "Shake", "ShowButtons" }[m_Step++]);
	}
}
