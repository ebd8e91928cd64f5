using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so the references outlive this component. Start skips initialization when a
    /// controller already exists.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    
		// Currency Properties
    public const string Currency_USD = "USD";
	
		// 'NON-CONSUMABLE' IN-APP PURCHASE - ONE TIME PURCHASE (Premium Currency Multiplier)
    public const string Non_Consumable_2X_BioBits_Multiplier_Id = "biobits2x";                              // IAP Product ID
	/// <summary>
	/// Prices are kept for display and reference. No charge in this class uses them.
	/// </summary>
	public static readonly decimal Non_Consumable_2X_BioBits_Multiplier_Price = 4.99M;                      // For reference
	
		// 'CONSUMABLE' IN-APP PURCHASES - MULTIPLE PURCHASE (Premium Currency)
	public const string Consumable_3K_BioBits_Id = "biobits3k";                                             // IAP Product ID
	public static readonly decimal Consumable_3K_BioBits_Price = 1.99M;                                     // For reference
	public const int Consumable_3K_BioBits_Value = 3000;                                                    // In-game amount
		
	public const string Consumable_8K_BioBits_Id = "biobits8k";                                             // IAP Product ID
	public static readonly decimal Consumable_8K_BioBits_Price = 3.99M;                                     // For reference
	public const int Consumable_8K_BioBits_Value = 8000;                                                    // In-game amount
	
	public const string Consumable_25K_BioBits_Id = "biobits25k";                                           // IAP Product ID
	public static readonly decimal Consumable_25K_BioBits_Price = 9.99M;                                    // For reference
	public const int Consumable_25K_BioBits_Value = 25000;                                                  // In-game amount
	
	public const string Consumable_75K_BioBits_Id = "biobits75k";                                           // IAP Product ID
	public static readonly decimal Consumable_75K_BioBits_Price = 24.99M;                                   // For reference
	public const int Consumable_75K_BioBits_Value = 75000;                                                  // In-game amount
	
	public const string Consumable_200K_BioBits_Id = "biobits200k";                                         // IAP Product ID
	public static readonly decimal Consumable_200K_BioBits_Price = 49.99M;                                  // For reference
	public const int Consumable_200K_BioBits_Value = 200000;                                                // In-game amount
	
	/// <summary>
	/// Not used by any shown purchase path.
	/// </summary>
	public const int Ad_Watch_BioBits_Value = 50;                                                           // In-game biobits amount for watching ads
	
	private static PurchaseManager _instance;
	
	public static PurchaseManager instance {  get {return _instance;} }
	
	private void Awake() {
		_instance = this;
	}
	
	private void Start()
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null) {
			InitializePurchasing();
		}
	}
	
	#region "Initialization"
	
    public void InitializePurchasing()
	{
        // Only run if not set up yet...
        if (IsInitialized()) return;
        
        // Make a new builder
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		// ADD CONSUMABLES
		// BioBus x3000
		builder.AddProduct(Consumable_3K_BioBits_Id, ProductType.Consumable);
        // BioBus x8000
		builder.AddProduct(Consumable_8K_BioBits_Id, ProductType.Consumable);
        // BioBus x25000
		builder.AddProduct(Consumable_25K_BioBits_Id, ProductType.Consumable);
        // BioBus x75000
		builder.AddProduct(Consumable_75K_BioBits_Id, ProductType.Consumable);
        // BioBus x200000
		builder.AddProduct(Consumable_200K_BioBits_Id, ProductType.Consumable);
        // ADD NON-CONSUMABLES
		// BioBits 2x Multiplier
		builder.AddProduct(Non_Consumable_2X_BioBits_Multiplier_Id, ProductType.NonConsumable);
		
		// Completes asynchronously through OnInitialized or OnInitializeFailed. Until then,
		// IsInitialized is false and buying shows the fail notice.
		UnityPurchasing.Initialize(this, builder);
    }
	
    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
	
	#endregion
	
    public void BuyProductID(string productId)
    {
        // If the stores throw an unexpected exception, use try..catch to protect my logic here.
        try {
            // If Purchasing has been initialized...
            if (IsInitialized()) {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);
                // If the look up found a product for this device's store and that product is ready to be sold...
                if (product != null && product.availableToPurchase) {
					
					// The shop disabler goes up before the purchase starts. It is taken down by
					// WaitAfterPurchaseRoutine on success or by OnPurchaseFailed.
					CurrencyShopUIManager.instance.ShowDisabler();
                
                    // ... buy the product.
                    m_StoreController.InitiatePurchase(product);
                    
                }
                else {
					ShowFailNotice();
                }
            }
            else {
				ShowFailNotice();
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e) {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
			ShowFailNotice();
        }
    }
	
	
	#region "Premium Currency Multiplier - Failsafe"
	/// <summary>
	/// Requires initialization, since the controller is used without a check. Only ever turns the
	/// multiplier on and never clears it. All three product conditions must hold.
	/// </summary>
	public void MultiplierFailsafeCheck()
	{
		Product multProduct = m_StoreController.products.WithID(Non_Consumable_2X_BioBits_Multiplier_Id);
	    if (multProduct.availableToPurchase && multProduct.hasReceipt && multProduct.transactionID != null) {
	        PlayerManager.instance.has2xBioBitsMultiplier = true;
	    }
	}
	#endregion
	
	
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            ShowFailNotice();
            return;
        }
		
        // On Apple platforms, a false restore result hides the disabler. Each restored product
        // instead reaches ProcessPurchase, whose coroutine hides it.
        CurrencyShopUIManager.instance.ShowDisabler();
		
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer) {
            // ... begin restoring purchases
            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			
			apple.RestoreTransactions((bool result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases are available to be restored.
				if (!result) {
					CurrencyShopUIManager.instance.HideDisabler();
				}
			});
			
        // Otherwise ...
        } else {
            // We are not running on an Apple device. No work is necessary to restore purchases.
        }
    }
	
	
    //  Unity IAP API

	// 1. OnInitialized - IStoreListener Events
	
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect controller and extension references for purchasing products.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
	
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Reasons not listed here are not logged.
        switch(error) {
            case InitializationFailureReason.AppNotKnown:
            Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
            break;
            case InitializationFailureReason.PurchasingUnavailable:
            Debug.Log("Billing disabled!");
            break;
            case InitializationFailureReason.NoProductsAvailable:
            Debug.Log("No products available for purchase!");
            break;
        }
    }
	
    /// <summary>
    /// Waits 0.05 seconds before hiding the disabler and refreshing the shop. As a coroutine on
    /// this component, it stops if the component is disabled or destroyed.
    /// </summary>
    IEnumerator WaitAfterPurchaseRoutine() {
		
		yield return new WaitForSeconds(0.05f);
		
        CurrencyShopUIManager.instance.HideDisabler();
		
		CurrencyShopUIManager.instance.UpdateState();
    }

    public void AwardBioBits (int biobits) {
		// Goes through the PlayerManager setter, so the zero clamp and the update event both
		// apply. The 2x multiplier is not applied here.
		PlayerManager.instance.totalBioBits += biobits;
		
		AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Upgrade);
        NotificationUIManager.instance.ShowSimpleNotificationDark(
            NotificationUIManager.LayoutStyle.Style_TitleImage,
            new Layout_TitleImage_Params(
				EpicUtils.addCommas(biobits) + " BioBits Added!",
				GlobalSpriteManager.instance.spriteBioBit),
            null
        );
    }
    
	// 2. ProcessPurchase - Distributes the items the player purchased given the product ID
	
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		
		Debug.Log("***** PROCESS PURCHASE - " + args.purchasedProduct.definition.id);
		
		// CONSUMABLES
		// BioBits x3000
		if (String.Equals (args.purchasedProduct.definition.id, Consumable_3K_BioBits_Id, StringComparison.Ordinal)) {
			AwardBioBits(Consumable_3K_BioBits_Value);
		}
		// BioBits x8000
		else if (String.Equals (args.purchasedProduct.definition.id, Consumable_8K_BioBits_Id, StringComparison.Ordinal)) {
			AwardBioBits(Consumable_8K_BioBits_Value);
		}
		// BioBits x25000
		else if (String.Equals (args.purchasedProduct.definition.id, Consumable_25K_BioBits_Id, StringComparison.Ordinal)) {
			AwardBioBits(Consumable_25K_BioBits_Value);
		}
		// BioBits x75000
		else if (String.Equals (args.purchasedProduct.definition.id, Consumable_75K_BioBits_Id, StringComparison.Ordinal)) {
			AwardBioBits(Consumable_75K_BioBits_Value);
		}
		// BioBits x200000
		else if (String.Equals (args.purchasedProduct.definition.id, Consumable_200K_BioBits_Id, StringComparison.Ordinal)) {
			AwardBioBits(Consumable_200K_BioBits_Value);
		}
		
		// NON-CONSUMABLES
		// 2X BioBits Multiplier
		else if (String.Equals (args.purchasedProduct.definition.id, Non_Consumable_2X_BioBits_Multiplier_Id, StringComparison.Ordinal)) {
			AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Upgrade);
			NotificationUIManager.instance.ShowSimpleNotificationDark(
				NotificationUIManager.LayoutStyle.Style_TitleImage,
				new Layout_TitleImage_Params(
					"2x BioBits Enabled!",
					GlobalSpriteManager.instance.spriteBioBit),
				null
			);
			// Set after the notice. Because the setter ignores unchanged values, restoring an
			// already-owned multiplier raises no event.
			PlayerManager.instance.has2xBioBitsMultiplier = true;
		}
		
        else {
            // UNRECOGNIZED PRODUCT
            Debug.Log("Purchase FAIL: " + args.purchasedProduct.definition.id);
        }
		
        // The shop is refreshed for recognized and unrecognized products alike.
        StartCoroutine(WaitAfterPurchaseRoutine());
        // Rewards are granted synchronously above, before Complete tells Unity IAP the transaction
        // is finished. Unrecognized products are completed too.
        return PurchaseProcessingResult.Complete;
    }
    
	// 3. OnPurchaseFailed
	
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing this reason with the user.
        Debug.Log (string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		
		// The disabler is hidden for every failure reason, including user cancellation.
		CurrencyShopUIManager.instance.HideDisabler();
		
        // It was not a user decision to cancel. Let's assume it's a purchasing error on our part. Show a notice.
		if (failureReason != PurchaseFailureReason.UserCancelled) {
			ShowFailNotice();
		}
		
    }

    private void ShowFailNotice () {
        NotificationUIManager.instance.ShowSimpleNotificationDark(
            NotificationUIManager.LayoutStyle.Style_PlinkSad,
            new Layout_PlinkSad_Params("Purchase Failed!", "Please check your internet connection or try again later."),
            null
        );
    }
}
