/*
 * Exercises a tower-climbing game's rules through its singletons as xUnit facts, reaching private
 * members by reflection and checking captured console text, PlayerPrefs values and scene objects.
 * The scene-driven facts call Game.Start first, and Game.Run feeds scripted input such as clicks,
 * waits, focus changes and back presses, then returns the text the facts search. The last facts
 * need no scene and cover JSON and XML reading, language lookup, XML unescaping and skinned
 * materials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Unibill;
using UnityEngine;
using Valrolix.InAppPurchase;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Finds an instance method by name, public or private, and invokes it, so private building and
	/// purchase logic can be driven directly.
	/// </summary>
	static object Call(object o, string m, params object[] a) { return o.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, a); }

	/// <summary>
	/// Points Console.Out at a StringWriter while the action runs, then restores the previous
	/// writer and returns whatever the action printed.
	/// </summary>
	static string Log(Action a)
	{
		var o = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		a();
		Console.SetOut(o);
		return w.ToString();
	}

	/// <summary>
	/// Joins the four fields as numbers in the order left exterior, right exterior, left interior,
	/// right interior, so a lone rightExterior of 1 gives "0100".
	/// </summary>
	static string S(ChunkType c) { return "" + c.leftExterior + c.rightExterior + c.leftInterior + c.rightInterior; }

	[Fact]
	public void BuildingPicksEventKeysAndChunkTypes()
	{
		Game.Start();
		var b = Building.instance;
		// Floors 2 and 9 resolve to the floor-5 key, so a floor below the first key still uses
		// that key, while 10 and 99 resolve to the floor-10 key.
		var keys = new[] { new EventKey { floor = 5 }, new EventKey { floor = 10 } };
		b.events = keys;
		Func<int, object> key = f => Call(b, "GetEventKey", f);
		Assert.Same(keys[0], key(2));
		Assert.Same(keys[0], key(9));
		Assert.Same(keys[1], key(10));
		Assert.Same(keys[1], key(99));

		// With zigzagChance and every key chance at 0 or 1, the codes below are fixed; the lambda
		// installs a single key and the previous chunk type before asking for floor f.
		b.zigzagChance = 1;
		Game.Set(b, "m_LastCartelSide", 0);
		Func<int, ChunkType, EventKey, string> type = (f, last, k) =>
		{
			b.events = new[] { k };
			Game.Set(b, "m_LastChunkType", last ?? new ChunkType());
			return S((ChunkType)Call(b, "FloorToChunkType", f));
		};
		// With gap 2, floor 4 gets no sign, while floors 3 and 6 get exterior signs on opposite
		// sides.
		var gap = new EventKey { gap = 2, exteriorChance = 1 };
		Assert.Equal("0000", type(4, null, gap));
		Assert.Equal("1000", type(3, null, gap));
		Assert.Equal("0100", type(6, null, gap));
		// A sign on the right last floor stays there although zigzag would now go left.
		Assert.Equal("0100", type(9, new ChunkType { rightExterior = 1 }, gap));
		// With overrideChance 1, flameguys put 7 and 8 in the interior slots, while hammers give 3
		// and 3 there plus 2 in the right exterior slot.
		var over = new EventKey { exteriorChance = 1, overrideChance = 1, flameguys = 1, interiorChance = 1, fire = 1 };
		Assert.Equal("0078", type(0, null, over));
		over.flameguys = 0;
		over.hammers = 1;
		Assert.Equal("0233", type(0, null, over));
	}

	[Fact]
	public void BuildingStoresChunksBelowAndReusesThemAbove()
	{
		Game.Start();
		var b = Building.instance;
		Assert.Equal(0, Call(b, "FloorToPoolID", 0));
		Assert.Equal(1, Call(b, "FloorToPoolID", 4));
		var list = Game.Get<List<Chunk>>(Game.Get<object>(b, "m_ActiveChunks"), "m_List");
		var pools = Game.Get<IList>(b, "m_Pools");
		Chunk street = list[0], one = list[1];
		// Raising the camera 13.5 units leaves floors 2 to 7 active: the street chunk is
		// deactivated and stored in pool 0, and the first floor chunk is reused as floor 6, so
		// pool 1 stays empty.
		Camera.main.transform.position += Vector3.up * 13.5f;
		Call(b, "UpdateChunkVisibility");
		Assert.Equal("2 - Floor", list[0].name);
		Assert.Equal("7 - Floor", list[list.Count - 1].name);
		Assert.False(street.gameObject.activeSelf);
		Assert.Single((IEnumerable)pools[0]);
		Assert.Empty((IEnumerable)pools[1]);
		Assert.Equal("6 - Floor", one.name);
		Assert.True(one.gameObject.activeSelf);
		// Reactivating the chunk with two flameguy interiors spawns two Flameguy objects, and
		// deactivating it removes them again.
		one.m_Type = new ChunkType { leftInterior = (int)TowerElementType.FLAMEGUY, rightInterior = (int)TowerElementType.FLAMEGUY };
		one.gameObject.SetActive(false);
		one.gameObject.SetActive(true);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Flameguy>().Length);
		one.gameObject.SetActive(false);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Flameguy>());
	}

	[Fact]
	public void PoolGrowsWhenEmptyAndHandsBackStored()
	{
		Game.Start();
		var p = Pool<HighscoreObject>.instance;
		// Both calls give separate, active objects parented under the pool; after Store
		// deactivates the first, the next New hands that same object back.
		var a = p.New();
		var c = p.New();
		Assert.NotSame(a, c);
		Assert.True(c.gameObject.activeSelf);
		Assert.Same(p.transform, c.transform.parent);
		p.Store(a);
		Assert.False(a.gameObject.activeSelf);
		Assert.Same(a, p.New());
	}

	[Fact]
	public void MonsterHealthClampsAndKillsAtZero()
	{
		Game.Start();
		var m = Monster.instance;
		// Healing 80 after 60 damage ends at 100, so health is capped there; 99 more damage leaves
		// the monster alive, and the last point takes it to exactly 0 and kills it.
		m.Damage(60);
		m.Heal(80);
		Assert.Equal(100, m.m_Health);
		m.Damage(99);
		Assert.False(m.m_Dead);
		m.Damage(1);
		Assert.Equal(0, m.m_Health);
		Assert.True(m.m_Dead);
	}

	[Fact]
	public void KillBanksCoinsOnceAndSetsBest()
	{
		Game.Start();
		PlayerPrefs.SetInt("Coins", 100);
		PlayerPrefs.SetInt("MaxScore", 5);
		var m = Monster.instance;
		// Only the first Kill banks its coins, giving 100 + 7 = 107; floor 12 beats the stored
		// best of 5, so MaxScore becomes 12 and the new-best flag is set.
		m.m_Coins = 7;
		m.m_LastCachedFloor = 12;
		m.Kill();
		m.m_Coins = 3;
		m.Kill();
		Assert.Equal(107, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(12, PlayerPrefs.GetInt("MaxScore"));
		Assert.True(m.m_NewBestScore);
		Assert.Contains("ach_play10 1 steps", Log(SocialManager.s_Instance.ShowAchievementsUI));
	}

	[Fact]
	public void SwapOnlyWhenReadyAndDeadSwapKeepsPlace()
	{
		Game.Start();
		var m = Monster.instance;
		// Before Game.Play the swap is ignored; afterwards x is mirrored across zero, and after
		// Kill the side still changes while the position stays put.
		m.Swap(Side.Right);
		Assert.Equal(Side.Left, m.side);
		Game.Play();
		float x = m.transform.position.x;
		m.Swap(Side.Right);
		Assert.Equal(Side.Right, m.side);
		Assert.Equal(-x, m.transform.position.x, 3);
		m.Kill();
		m.Swap(Side.Left);
		Assert.Equal(Side.Left, m.side);
		Assert.Equal(-x, m.transform.position.x, 3);
	}

	[Fact]
	public void SpeedIsCappedByTheCurveAtTheFloor()
	{
		Game.Start();
		Game.Play();
		var m = Monster.instance;
		// Lifts the monster to height 298 with speed 50; after one 0.02 wait the speed has dropped
		// to 4.5, the cap at that height.
		m.transform.position += Vector3.up * (298 - m.transform.position.y);
		m.m_CurrentSpeed = 50;
		Game.Run("wait 0.02");
		Assert.Equal(4.5f, m.m_CurrentSpeed, 3);
	}

	[Fact]
	public void InterstitialEveryFourthGameButNeverGameZero()
	{
		// Each run stores NGames as g - 1, plays, then quits to game over; g of 0 or 6 shows no
		// interstitial, while 8 shows one.
		Func<int, string> over = g =>
		{
			Game.Start();
			PlayerPrefs.SetInt("NGames", g - 1);
			Game.Play();
			return Game.Run("click Pause", "click GoToGameOver", "wait 2");
		};
		Assert.DoesNotContain("interstitial shown", over(0));
		Assert.DoesNotContain("interstitial shown", over(6));
		Assert.Contains("interstitial shown", over(8));
		// The back key first closes the ad, then asks to exit.
		Assert.DoesNotContain("EXIT", Game.Run("back"));
		Assert.Contains("EXIT", Game.Run("back"));
	}

	[Fact]
	public void BackKeyAndPauseFollowTheState()
	{
		Game.Start();
		var st = Settings.s_Instance;
		var ifc = Interface.s_Instance;
		// Losing focus in the shop does not pause; the first back closes the shop without an exit
		// prompt, and the second asks to exit, which "answer no" declines.
		Game.Run("click Shop", "focus off");
		Assert.False(st.m_Paused);
		Assert.DoesNotContain("EXIT", Game.Run("back"));
		Assert.False(ifc.m_Shop.gameObject.activeSelf);
		Assert.Contains("[AndroidDialog] EXIT", Game.Run("back", "answer no"));
		// Losing focus during the tutorial does not pause; back ends the tutorial, storing
		// DidTutorial and making the monster ready.
		Game.Run("click Play", "wait 1", "focus off");
		Assert.False(st.m_Paused);
		Game.Run("back");
		Assert.Equal(1, PlayerPrefs.GetInt("DidTutorial"));
		Assert.True(Monster.instance.m_Ready);
		// Focus loss in play pauses, back resumes, and after game over focus loss no longer pauses
		// and back asks to exit.
		Game.Run("focus off", "focus on");
		Assert.True(st.m_Paused);
		Game.Run("back");
		Assert.False(st.m_Paused);
		Game.Run("back", "click GoToGameOver", "wait 2", "focus off");
		Assert.False(st.m_Paused);
		Assert.Contains("[AndroidDialog] EXIT", Game.Run("back"));
	}

	[Fact]
	public void SpinnerAndShopShareTheRaycastFlag()
	{
		Game.Start();
		var ifc = Interface.s_Instance;
		// Opening the shop clears blocksRaycasts; showing then hiding the spinner sets it true
		// again while the shop is still open.
		Game.Run("click Shop");
		Assert.False(ifc.m_Level0.blocksRaycasts);
		ifc.ShowSpinner();
		ifc.HideSpinner();
		Assert.True(ifc.m_Level0.blocksRaycasts);
		Assert.True(ifc.m_Shop.gameObject.activeSelf);
	}

	[Fact]
	public void CoveredUiTakesNeitherTapsNorClicks()
	{
		Game.Start();
		// An open shop leaves Play unclickable, and a tap while paused does not punch until Resume
		// is clicked.
		Assert.Contains("no active button Play", Game.Run("click Shop", "click Play"));
		Game.Run("click CloseShop");
		Game.Play();
		Game.Run("wait 1", "click Pause", "tap");
		Assert.False(Game.Get<bool>(Monster.instance, "m_Punched"));
		Game.Run("click Resume", "tap");
		Assert.True(Game.Get<bool>(Monster.instance, "m_Punched"));
	}

	[Fact]
	public void CatalogReadsUnlocksOnceAndCountsAgainstFullTotal()
	{
		Game.Start();
		Game.Play();
		// The duplicated king01 entry is read once, and 1500 coins make three more monsters
		// affordable.
		PlayerPrefs.SetString("Unlocked", "king01,king01");
		PlayerPrefs.SetInt("Coins", 1500);
		Game.Run("click Pause", "click GoToGameOver", "wait 2", "click GameOverPlay", "wait 0.1");
		var c = CatalogManager.instance;
		Assert.Equal(new[] { "king01" }, c.unlocked);
		// monster01, robot01 and robot02 each cost at most 1500, though not together.
		Assert.Equal(3, c.Unlockable());
	}

	[Fact]
	public void ShopWrapsBothWaysAndBuys()
	{
		Game.Start();
		PlayerPrefs.SetInt("Coins", 600);
		// ShopLeft from the opening preview wraps round to index 4, and two ShopRight presses come
		// back round to KING.
		Game.Run("click Shop", "click ShopLeft");
		var pm = PreviewManager.instance;
		Assert.Equal(4, pm.selected);
		Assert.Equal("ROBOT MK3", pm.text.text);
		Game.Run("click ShopRight", "click ShopRight");
		Assert.Equal("KING", pm.text.text);
		// Buying KING takes 500 of the 600 coins, stores king01, shows 1/5 and a Use button, and
		// reports the purchase achievement.
		var s = Game.Run("click Buy", "screen");
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("king01", PlayerPrefs.GetString("Unlocked"));
		Assert.Contains("Monsters: 1/5", s);
		Assert.Contains("[Use]", s);
		Assert.Contains("ach_buyNewCharacter 100%", Log(SocialManager.s_Instance.ShowAchievementsUI));
		Assert.Contains("no active button Buy", Game.Run("click ShopRight", "click Buy"));
	}

	[Fact]
	public void SocialSignInPathsAndReports()
	{
		Game.Start(menu: false);
		var sm = SocialManager.s_Instance;
		int called = 0;
		// Declining the sign-in prompt stores SocialAuthSuccess as 0; a silent Authenticate then
		// signs in and calls back once, and an interactive one answered yes calls back again.
		Game.Run("answer no");
		Assert.Equal(0, PlayerPrefs.GetInt("SocialAuthSuccess", -1));
		Assert.Contains("signed in (silent)", Log(() => sm.Authenticate(() => called++, false)));
		Assert.True(called == 1 && sm.IsAuthenticated && sm.authenticated);
		sm.Authenticate(() => called++, true);
		Game.Run("answer yes");
		Assert.Equal(2, called);
		// Progress of 150 is shown as 100%, and unknown ids make every report return false,
		// passing false to the callback too.
		sm.ReportProgress("reach100", 150d);
		Assert.Contains("ach_reach100 100%", Log(sm.ShowAchievementsUI));
		bool answer = true;
		Assert.False(sm.ReportProgress("nope", true, r => answer = r));
		Assert.False(answer);
		Assert.False(sm.ReportIncrementalProgress("nope", 1, 10));
		Assert.False(sm.ReportScore("nope", 5));
	}

	[Fact]
	public void PurchaseFailureReenablesAndOnlyRemoveAdsRemovesAds()
	{
		Game.Start();
		// The second click adds no purchase request, since splitting on "purchase 001" gives two
		// parts, meaning one occurrence; after the failure the spinner is hidden and the button
		// works again.
		var s = Game.Run("click RemoveAds", "click RemoveAds", "answer yes");
		Assert.Equal(2, s.Split("purchase 001").Length);
		Assert.Contains("[AndroidMessage] INFO: The purchase has failed", s);
		Assert.False(Interface.s_Instance.m_Spinner.gameObject.activeSelf);
		Assert.Contains("purchase 001", Game.Run("click RemoveAds"));
		var pm = PurchaseManager.Instance;
		// Only completing item 001 sets m_AdsRemoved; item 002 leaves the key absent.
		Call(pm, "HandleOnPurchaseComplete", new PurchasableItem { Id = "002", name = "Coins" });
		Assert.False(PlayerPrefs.HasKey("m_AdsRemoved"));
		Call(pm, "HandleOnPurchaseComplete", new PurchasableItem { Id = "001", name = "RemoveAds" });
		Assert.Equal(1, PlayerPrefs.GetInt("m_AdsRemoved"));
	}

	[Fact]
	public void ParseJsonNestsObjectsAndLists()
	{
		// Objects come back as Hashtable, arrays as ArrayList, and numbers as strings such as "2";
		// newlines and spaces between tokens are skipped, and spaces inside strings are kept.
		var r = JSON.ParseJSON("{\"a\":\"1\",\"b\":{\"c\":\"x\",\"d\":2},\"l\":[\"p\",\"q\"],\"o\":[{\"id\":\"m\"},{\"id\":\"n\"}]}");
		Assert.Equal("1", r["a"]);
		Assert.Equal("2", ((Hashtable)r["b"])["d"]);
		Assert.Equal(new[] { "p", "q" }, ((ArrayList)r["l"]).ToArray());
		var o = (ArrayList)r["o"];
		Assert.Equal("m", ((Hashtable)o[0])["id"]);
		Assert.Equal(2, o.Count);
		var p = JSON.ParseJSON("{\n  \"a\": { \"b\": [ 1, 2 ] },\n  \"c\": \"x y\"\n}");
		Assert.Equal(new[] { "1", "2" }, ((ArrayList)((Hashtable)p["a"])["b"]).ToArray());
		Assert.Single((Hashtable)p["a"]);
		Assert.Equal("x y", p["c"]);
	}

	[Fact]
	public void XmlPathsReadValuesNodesListsAndIndices()
	{
		// Paths split on '>', and a numeric part indexes a list; the path "title>x" runs past a
		// value, so the lookup logs the wanted path and what it reached, and returns "t".
		var item = new XMLNode { ["name"] = "b" };
		var list = new XMLNodeList { new XMLNode { ["name"] = "a" }, item };
		var root = new XMLNode { ["title"] = "t", ["items"] = list };
		Assert.Equal("t", root.GetValue("title"));
		Assert.Same(list, root.GetNodeList("items"));
		Assert.Same(item, root.GetNode("items>1"));
		Assert.Equal("b", root.GetValue("items>1>name"));
		Assert.Contains("Wanted: title>x got: >title", Log(() => Assert.Equal("t", root.GetValue("title>x"))));
	}

	[Fact]
	public void UnknownLanguageCodeLogsAndFallsBackToEnglish()
	{
		// Codes are upper-cased for lookup, and an unknown one such as "fr" logs an error and
		// returns EN.
		Assert.Equal(LanguageCode.ES, LocalizationSettings.GetLanguageEnum("es"));
		Assert.Contains("Error: ERROR: There is no language: [FR]", Log(() => Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("fr"))));
	}

	[Fact]
	public void UnescapeXmlReplacesAmpersandLast()
	{
		// Replacing &amp; last keeps "&amp;lt;" as the literal text "&lt;" instead of turning it
		// into "<".
		Assert.Equal("&lt; <'\">", "&amp;lt; &lt;&apos;&quot;&gt;".UnescapeXML());
	}

	[Fact]
	public void SkinUseClampsTheIndexAndSkipsMissingTextures()
	{
		// Index 7 is clamped to the last texture, 1 points at a null entry so the texture stays
		// unchanged, and -3 is clamped to 0; only the instance material changes, never the shared
		// one.
		var t = new Texture[] { new Texture2D(1, 1), null, new Texture2D(1, 1) };
		var s = new SkinnableMaterial { material = new Material(), textures = t };
		s.InstantiateMaterial();
		s.Use(7);
		Assert.Same(t[2], s.instanceMaterial.mainTexture);
		s.Use(1);
		Assert.Same(t[2], s.instanceMaterial.mainTexture);
		s.Use(-3);
		Assert.Same(t[0], s.instanceMaterial.mainTexture);
		Assert.Null(s.material.mainTexture);
	}
}
