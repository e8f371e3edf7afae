// Stand-in for the Unibill in-app billing library: reads its inventory, asks the user on a store sheet and answers every purchase unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Unibill
{
	public enum UnibillState { SUCCESS }

	public class PurchasableItem
	{
		public string Id, name, localizedTitle, localizedPriceString, description;
	}

	public static class Unibiller
	{
		class Runner : MonoBehaviour { }

		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchasableItem> onPurchaseComplete, onPurchaseFailed, onPurchaseCancelled, onPurchaseDeferred;

		public static PurchasableItem[] AllPurchasableItems { get; private set; }
		static readonly List<string> s_Purchases = new List<string>();
		static Runner s_Runner;

		static Unibiller()
		{
			Engine.resetting += () =>
			{
				onBillerReady = null;
				onTransactionsRestored = null;
				onPurchaseComplete = onPurchaseFailed = onPurchaseCancelled = onPurchaseDeferred = null;
				AllPurchasableItems = null;
				s_Purchases.Clear();
			};
		}

		public static void Initialise(List<PurchasableItem> runtimeProducts)
		{
			// runtimeProducts is ignored, and the items come only from the unibillInventory
			// resource read as a JSON array of these fields; onBillerReady follows half a second
			// later, always with SUCCESS.
			AllPurchasableItems = JsonSerializer.Deserialize<PurchasableItem[]>(Resources.Load<TextAsset>("unibillInventory").text, new JsonSerializerOptions { IncludeFields = true });
			Later(Ready());
		}

		static IEnumerator Ready()
		{
			yield return new WaitForSeconds(0.5f);
			if (onBillerReady != null)
				onBillerReady(UnibillState.SUCCESS);
		}

		static void Later(IEnumerator answer)
		{
			if (!s_Runner)
			{
				var go = new GameObject("Unibill");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Runner = go.AddComponent<Runner>();
			}
			s_Runner.StartCoroutine(answer);
		}

		public static void RecordPurchase(string id) { s_Purchases.Add(id); }

		public static int GetPurchaseCount(PurchasableItem item) { return s_Purchases.FindAll(id => id == item.Id).Count; }

		public static void initiatePurchase(string id, string payload)
		{
			PurchasableItem item = Array.Find(AllPurchasableItems, i => i.Id == id);
			// Bought on yes, but billing answers unpaid: only a purchase a test recorded completes.
			AndroidDialogs.Open("[Unibill] purchase " + id + " " + item.localizedTitle + " " + item.localizedPriceString + ": buy? [yes/no]", r =>
			{
				var e = r != AndroidDialogResult.YES ? onPurchaseCancelled : s_Purchases.Contains(item.Id) ? onPurchaseComplete : onPurchaseFailed;
				if (e != null)
					e(item);
			});
		}

		public static void restoreTransactions()
		{
			Debug.Log("[Unibill] restore transactions");
			if (onTransactionsRestored != null)
				onTransactionsRestored(s_Purchases.Count > 0);
		}
	}
}
