/*
 * Sets up Unity IAP with eight consumable products, buys them by id, restores Apple purchases and
 * credits gold or cash when a purchase completes. Start calls InitializePurchasing, which
 * registers the products and passes this object to UnityPurchasing as listener; OnInitialized then
 * stores the controller and extension provider in static fields. BuyProductID and RestorePurchase
 * need both fields set and only log otherwise. Completed purchases arrive in ProcessPurchase,
 * which updates the UserInfo singleton and sends a Google Analytics item.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class InAppPurchaser : MonoBehaviour, IStoreListener {

	// storeController
	private static IStoreController storeController;
	// extensionProvider
	private static IExtensionProvider extensionProvider;

	// productId
	public const string productId1 = "gold_10000";
	/// <summary>
	/// Each constant is the product id in both stores and a case label in ProcessPurchase, so a new
	/// product needs a constant, an AddProduct line and a case.
	/// </summary>
	public const string productId2 = "gold_23000";
	public const string productId3 = "gold_50000";
	public const string productId4 = "gold_150000";
	public const string productId5 = "cash_100";
	public const string productId6 = "cash_230";
	public const string productId7 = "cash_500";
	public const string productId8 = "cash_1500";

	// Use this for initialization
	void Start () {
		// The store fields are static, so a later instance finds them set and skips
		// initialization.
		InitializePurchasing();
	}

	private bool IsInitialized() {
		// Both fields are set together only in OnInitialized; until that callback runs, purchase
		// and restore calls just log and return.
		return storeController != null && extensionProvider != null;
	}

	// OnInitialized: PASS
	// OnInitializeFailed InitializationFailureReason:AppNotKnown
	// Is your App correctly uploaded on the relevant publishing console?
	public void InitializePurchasing() {
		// Prevents a second UnityPurchasing.Initialize once the store is ready.
		if(IsInitialized()) {
			return;
		}

		// AppleAppStore : Apple
		// GooglePlay    : Google
		StandardPurchasingModule module = StandardPurchasingModule.Instance();

		ConfigurationBuilder builder = ConfigurationBuilder.Instance (module);
		// Add products that will be purchasable and indicate its type.
		builder.AddProduct(productId1,ProductType.Consumable,new IDs(){{productId1,"AppleAppStore"},{productId1,"GooglePlay"}});
		builder.AddProduct(productId2,ProductType.Consumable,new IDs(){{productId2,"AppleAppStore"},{productId2,"GooglePlay"}});
		builder.AddProduct(productId3,ProductType.Consumable,new IDs(){{productId3,"AppleAppStore"},{productId3,"GooglePlay"}});
		builder.AddProduct(productId4,ProductType.Consumable,new IDs(){{productId4,"AppleAppStore"},{productId4,"GooglePlay"}});
		builder.AddProduct(productId5,ProductType.Consumable,new IDs(){{productId5,"AppleAppStore"},{productId5,"GooglePlay"}});
		builder.AddProduct(productId6,ProductType.Consumable,new IDs(){{productId6,"AppleAppStore"},{productId6,"GooglePlay"}});
		builder.AddProduct(productId7,ProductType.Consumable,new IDs(){{productId7,"AppleAppStore"},{productId7,"GooglePlay"}});
		builder.AddProduct(productId8,ProductType.Consumable,new IDs(){{productId8,"AppleAppStore"},{productId8,"GooglePlay"}});

		// Asynchronous: the result comes back later through OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	// productId: wanted to purchase productId.
	public void BuyProductID(string productId) {
		try {
			if(IsInitialized()) {
				// WithID gives null for an id not registered above; that case and an unavailable
				// product both fall to the log in the else branch.
				Product product = storeController.products.WithID(productId);
				if(product != null && product.availableToPurchase) {
					Debug.Log (string.Format("Purchasing product asychronously: '{0}'" , product.definition.id));
					// Returns before the purchase finishes; the outcome arrives in ProcessPurchase
					// or OnPurchaseFailed.
					storeController.InitiatePurchase(product);
				}else {
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}else {
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}catch(Exception e) {
			// Exceptions are logged and swallowed, so callers get no signal that the purchase did
			// not start.
			Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	public void RestorePurchase() {
		if(!IsInitialized()) {
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// apple device
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			// Restore is attempted only on iPhone and macOS players, through the Apple extension.
			Debug.Log ("RestorePurchases started ...");
			// apple device extension
			var apple = extensionProvider.GetExtension<IAppleExtensions>();
			// fetch restore callback
			apple.RestoreTransactions( (bool result) => {
				// The flag only reports whether the restore request finished; any restored
				// transactions are delivered through ProcessPurchase like new purchases.
				Debug.Log ("RestorePurchases continuing: "+result+". If no further messages, no purchases available to restore.");
			});

		}else {
			// On other platforms nothing is restored; only this message is logged.
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	// initialization success
	public void OnInitialized (IStoreController sc, IExtensionProvider ep) {
		Debug.Log ("OnInitialized : PASS");

		// Setting both fields here is what makes IsInitialized true for every instance.
		storeController = sc;
		extensionProvider = ep;
	}

	// initialization failure
	public void OnInitializeFailed (InitializationFailureReason reason) {
		// The fields stay null after failure, so buying and restoring keep failing until
		// InitializePurchasing is called again and succeeds.
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + reason);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		// Each case credits a fixed amount to the UserInfo singleton, then adds and immediately
		// dispatches one analytics purchase item describing that amount.
		switch(args.purchasedProduct.definition.id) {
		case productId1:
			Manager<UserInfo>.GetInstance().GetGold(100000);
			GAPurchaseItem gpi = new GAPurchaseItem("Gold 100000", "Gold", 100000);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		case productId2:
			Manager<UserInfo>.GetInstance().GetGold(230000);
			gpi = new GAPurchaseItem("Gold 230000", "Gold", 230000);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		case productId3:
			Manager<UserInfo>.GetInstance().GetGold(500000);
			gpi = new GAPurchaseItem("Gold 500000", "Gold", 500000);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		case productId4:
			Manager<UserInfo>.GetInstance().GetGold(1500000);
			gpi = new GAPurchaseItem("Gold 1500000", "Gold", 1500000);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		case productId5:
			Manager<UserInfo>.GetInstance().GetCash(100);
			gpi = new GAPurchaseItem("Cash 100", "Cash", 100);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		case productId6:
			Manager<UserInfo>.GetInstance().GetCash(230);
			gpi = new GAPurchaseItem("Cash 230", "Cash", 230);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		case productId7:
			Manager<UserInfo>.GetInstance().GetCash(500);
			gpi = new GAPurchaseItem("Cash 500", "Cash", 500);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		case productId8:
			Manager<UserInfo>.GetInstance().GetCash(1500);
			gpi = new GAPurchaseItem("Cash 1500", "Cash", 1500);
			GoogleAnalytics.instance.Add(gpi);
			GoogleAnalytics.instance.Dispatch();
			break;
		}
		// Complete is returned for every id, including one matching no case, which grants nothing.
		return PurchaseProcessingResult.Complete;
	}

	// purchase failure: ex. network error
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		// Logs the store-specific id, which matches the product id given the IDs mapping above.
		Debug.Log (string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",product.definition.storeSpecificId,failureReason));
	}
}
