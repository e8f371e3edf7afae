/*
 * Connects the Unibill store to the game's Interface for one product, the remove-ads item. Start
 * initialises the biller, and once it reports ready, GetInAppContent removes ads if that item was
 * already bought. Handlers subscribed while enabled turn purchase and restore results into
 * Interface calls. Each of them hides the preloader, and cancel and failure also show a message
 * and re-enable the remove-ads button. BuyItem and RestoreTransation start store operations whose
 * results arrive through those handlers.
 */
using System;
using UnityEngine;
using Valrolix.InAppPurchase;
using Unibill;

namespace Valrolix.InAppPurchase
{
    public class PurchaseManager : MonoBehaviour
    {
        /// <summary>
        /// Compared with each item's Id to recognise the remove-ads product.
        /// </summary>
        public const string REMOVE_ADS_ID = "001";

        #region Instance
        /// <summary>
        /// Cached on first use. Awake doesn't assign it, so the first read of Instance searches the
        /// scene.
        /// </summary>
        static PurchaseManager Singleton;

        public static PurchaseManager Instance
        {
            get
            {
                if (Singleton == null)
                {
                    Singleton = FindObjectOfType<PurchaseManager>();
                }
                return Singleton;
            }
        }
        #endregion
        #region Variables

        public bool debug = true;
        #endregion

        #region MonoBehaviour Methods
        void Awake()
        {
            DontDestroyOnLoad(this);
        }

        private void Log(object message)
        {
            if (debug)
                Debug.Log(message);
        }

        void Start()
        {
            // Readiness is reported through onBillerReady, which leads to GetInAppContent.
            Unibiller.Initialise(null);
        }

        void OnEnable()
        {
            // Unity runs OnEnable before Start, so these handlers are attached before Initialise
            // runs. Events raised while the component is disabled are missed.
            Unibiller.onBillerReady += HandleOnBillerReady;
            Unibiller.onTransactionsRestored += HandleOnTransactionsRestored;
            Unibiller.onPurchaseComplete += HandleOnPurchaseComplete;
            Unibiller.onPurchaseFailed += HandleOnPurchaseFailed;
            Unibiller.onPurchaseCancelled += HandleOnPurchaseCancelled;
            Unibiller.onPurchaseDeferred += HandleOnPurchaseDeferred;
        }

        void OnDisable()
        {
            Unibiller.onBillerReady -= HandleOnBillerReady;
            Unibiller.onTransactionsRestored -= HandleOnTransactionsRestored;
            Unibiller.onPurchaseComplete -= HandleOnPurchaseComplete;
            Unibiller.onPurchaseFailed -= HandleOnPurchaseFailed;
            Unibiller.onPurchaseCancelled -= HandleOnPurchaseCancelled;
            Unibiller.onPurchaseDeferred -= HandleOnPurchaseDeferred;
        }
        #endregion

        #region Event Handlers
        void HandleOnBillerReady(UnibillState state)
        {
            Log("onBillerReady:" + state);
            GetInAppContent();
        }

        void HandleOnTransactionsRestored(bool obj)
        {
            Log("Transaction restored=" + obj);

            Interface.s_Instance.HidePreloader();
            // A true result is treated as owning remove-ads, without checking which item was
            // restored.
            if (obj)
            {
                Interface.s_Instance.RemoveAds();
            }
        }

        void HandleOnPurchaseCancelled(PurchasableItem obj)
        {
            Log("Purchase canceled=" + obj.name);

            Interface.s_Instance.HidePreloader();
            Interface.s_Instance.ShowMessage("INFO", "The purchase has been cancelled");
            Interface.s_Instance.EnableRemoveAdsBtn();
        }

        void HandleOnPurchaseFailed(PurchasableItem obj)
        {
            Log("Purchase failed=" + obj.name);

            Interface.s_Instance.HidePreloader();
            Interface.s_Instance.ShowMessage("INFO", "The purchase has failed");
            Interface.s_Instance.EnableRemoveAdsBtn();
        }

        void HandleOnPurchaseComplete(PurchasableItem obj)
        {
            Log("Purchase complete=" + obj.name);

            Interface.s_Instance.HidePreloader();
            // Only the remove-ads id changes the game; other completed items only hide the
            // preloader.
            if (obj.Id.Equals(REMOVE_ADS_ID))
            {
                Interface.s_Instance.RemoveAds();
            }
        }

        void HandleOnPurchaseDeferred(PurchasableItem obj)
        {
            Log("Purchase deferred=" + obj.name);

            // Only the preloader is hidden; the remove-ads button stays as it was.
            Interface.s_Instance.HidePreloader();
        }
        #endregion

        #region  IAP functions

        public void GetInAppContent()
        {
            var productList = Unibiller.AllPurchasableItems;
            for (var i = 0; i < productList.Length; i++)
            {
                if (productList[i].Id.Equals(REMOVE_ADS_ID))
                {
                    // Any purchase count above zero counts as owned.
                    if (Unibiller.GetPurchaseCount(productList[i]) > 0)
                    {
                        // This is the only place here that checks Interface.s_Instance before
                        // using it. A missing instance is logged as an error even when debug is
                        // off.
                        if (Interface.s_Instance)
                        {
                            Interface.s_Instance.RemoveAds();
                        }
                        else
                        {
                            Debug.LogError("Could not find interface instance while getting in-app content");
                        }
                    }

                    // Logged for the remove-ads item whether or not it was bought.
                    Log(String.Format("Removing ads {0} - {1} - {2}", productList[i].localizedTitle, productList[i].Id, productList[i].localizedPriceString));
                }
            }
        }

        public void BuyItem(string itemId)
        {
            Log("Begin buying item=" + itemId);
            // The result comes back through one of the purchase handlers, not from this call.
            Unibiller.initiatePurchase(itemId, String.Empty);
        }

        public void RestoreTransation()
        {
            // The result arrives through HandleOnTransactionsRestored.
            Unibiller.restoreTransactions();
        }
        #endregion
    }
}
