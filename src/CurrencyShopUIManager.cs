/*
 * Runs the in-game currency shop panel, which shows the BioBit balance and turns button clicks
 * into purchase, restore and rewarded-ad requests. Awake wires each EpicButton to a click handler,
 * subscribes to the hub's buy-currency event and the balance event, then hides the panel. The
 * hub's buy-currency click leads to Open, which runs the multiplier check, shows the panel and
 * refreshes the 2x pack state. Purchases go to PurchaseManager by product ID. Ad rewards and the
 * daily ad count are kept on PlayerManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class CurrencyShopUIManager:MonoBehaviour
{
	public const string Payload_From_User = "fromUser";

	/// <summary>
	/// Number of rewarded ads allowed per reset window, enforced in ClickWatchAd.
	/// </summary>
	public const int Max_Daily_Ads = 3;

	public EpicButton btnWatchAd;

	public EpicButton btnPack3k;

	public EpicButton btnPack8k;

	public EpicButton btnPack25k;

	public EpicButton btnPack75k;

	public EpicButton btnPack200k;

	public EpicButton btnPack2X;

	public EpicButton btnRestore;

	public EpicButton btnClose;

	public GameObject imageDisabler;

	public Text textBioBits;

	public Text text2xDesc;

	public GameObject imageCheckmark;

	/// <summary>
	/// Set in Awake, so it stays null until this object has woken and points at the last instance
	/// to wake.
	/// </summary>
	private static CurrencyShopUIManager _instance;

	public static CurrencyShopUIManager instance{
		get{ return _instance;}
	}

	void Awake(){
		_instance = this;

		btnWatchAd.onClick += ClickWatchAd;
		btnPack3k.onClick += ClickBuyPack3k;
		btnPack8k.onClick += ClickBuyPack8k;
		btnPack25k.onClick += ClickBuyPack25k;
		btnPack75k.onClick += ClickBuyPack75k;
		btnPack200k.onClick += ClickBuyPack200k;
		btnPack2X.onClick += ClickBuyPack2X;
		btnPack2X.onDisabledClick += DisabledBuyPack2x;
		btnRestore.onClick += ClickRestore;
		btnRestore.onDisabledClick += DisabledClickRestore;
		btnClose.onClick += ClickClose;
			
		GameHubUIManager.onClickBuyCurrency += HandleClick_GameHub_BuyCurrency;
		PlayerManager.onBioBitsUpdate += HandleEvent_PlayerManager_BioBitsUpdate;

		// The panel starts hidden; because Awake subscribes to the balance event first, the
		// BioBits text keeps updating while the panel is closed.
		HideDisabler ();
		Close ();
	}

	void OnDestroy(){
		// The events are static, so they would keep pointing at this destroyed component unless
		// removed here.
		GameHubUIManager.onClickBuyCurrency -= HandleClick_GameHub_BuyCurrency;
		PlayerManager.onBioBitsUpdate -= HandleEvent_PlayerManager_BioBitsUpdate;
	}

	void Start(){
		UpdateBioBits (PlayerManager.instance.totalBioBits);
	}

	void Update(){
		// Escape only acts when the panel and its close button are both visible, and it goes
		// through the button so the normal close path runs.
		if (Input.GetKeyDown (KeyCode.Escape) && gameObject.activeSelf && btnClose.gameObject.activeSelf)
			btnClose.SimulateClick ();
	}

	//Buy Functions
	public enum PurchaseCompleteAction
	{
		Normal,
		Close
	}

	//UI Functions
	public void Open(){
		// Runs before the panel is shown, so UpdateState reads the multiplier flag after this
		// check.
		PurchaseManager.instance.MultiplierFailsafeCheck ();
		AudioManager.instance.PlayUISound (AudioManager.UISoundTypes.Standard);
		gameObject.SetActive (true);
		// Must follow SetActive(true), because UpdateState returns early while the panel is
		// inactive.
		UpdateState ();

		//analytics
		string eventName = "OpenShop";
		var parameters = new Dictionary<string,object>();
		parameters.Add("open",true);
		Analytics.CustomEvent (eventName, parameters);
	}

	public void UpdateState(){
		if (!gameObject.activeSelf)
			return;
		
		//all ability stuff
		bool hasMultiplier = PlayerManager.instance.has2xBioBitsMultiplier;
		// Once the multiplier is owned the 2x button is disabled, so clicks reach
		// DisabledBuyPack2x and show a popup instead of buying again.
		btnPack2X.interactable = !hasMultiplier;
		imageCheckmark.SetActive (hasMultiplier);
		text2xDesc.text = hasMultiplier ? "All earned BioBits are now doubled!" : "Permanently double all BioBits earned!";

		//restore button stuff
		btnRestore.interactable = false;
	}

	void UpdateBioBits(int bioBits){
		textBioBits.text = EpicUtils.addCommas (bioBits);
	}

	public void Close(){
		gameObject.SetActive (false);
	}

	public void ShowDisabler(){
		imageDisabler.SetActive (true);
	}

	public void HideDisabler(){
		imageDisabler.SetActive (false);
	}

	//////////////////
	//Button Clicks //
	//////////////////

	void ClickBuyPack2X(EpicButton btn){
		PurchaseManager.instance.BuyProductID ("biobits2x");
	}

	void DisabledBuyPack2x(EpicButton btn){
		PopupUIManager.instance.CreateDisabledPopup ("You already own the 2x BioBit Multiplier!");
	}

	void ClickBuyPack3k(EpicButton btn){
		PurchaseManager.instance.BuyProductID ("biobits3k");
	}

	void ClickBuyPack8k(EpicButton btn){
		PurchaseManager.instance.BuyProductID ("biobits8k");
	}

	void ClickBuyPack25k(EpicButton btn){
		PurchaseManager.instance.BuyProductID ("biobits25k");
	}

	void ClickBuyPack75k(EpicButton btn){
		PurchaseManager.instance.BuyProductID ("biobits75k");
	}

	void ClickBuyPack200k(EpicButton btn){
		PurchaseManager.instance.BuyProductID ("biobits200k");
	}

	void ClickRestore(EpicButton btn){
		PurchaseManager.instance.RestorePurchases ();
	}

	void DisabledClickRestore(EpicButton btn){
		PopupUIManager.instance.CreateDisabledPopup ("Android purchases are automatically restored at game start.");
	}
	
	void ClickWatchAd(EpicButton btn){
		// If the session time is not confirmed, the ad flow stops and a connection-failure message
		// is shown.
		if(!GameManager.instance.sessionTimeOK){
			NotificationUIManager.instance.ShowSimpleNotification(
				NotificationUIManager.LayoutStyle.Style_PlinkSad,
				new Layout_PlinkSad_Params ("Ad Load Failed!","Please check your internet connection or restart BioBeasts.")
			);
		}else{
			// Compares today's midnight with the stored reset time. A reset at 10:00 yesterday
			// gives 14 hours, so no reset. A reset at 10:00 two days ago gives 1 day 14 hours, so
			// the count is cleared and the window restarts at the session time.
			bool dateCheck = DateTime.Today - PlayerManager.instance.adWatchResetTime >= TimeSpan.FromDays (1);
			if (dateCheck) {
				PlayerManager.instance.dailyAdCount = 0;
				PlayerManager.instance.adWatchResetTime = GameManager.instance.sessionDateTime;
			}
			// With Max_Daily_Ads at 3, counts 0, 1 and 2 allow an ad, and a fresh window always
			// allows one.
			bool canShow = PlayerManager.instance.dailyAdCount < Max_Daily_Ads || dateCheck;
			if (canShow) {
				if (Advertisement.IsReady ()) {
					if (Advertisement.IsReady ("rewardedVideo")) {
						var options = new ShowOptions { resultCallback = HandleAdCallback };
						Advertisement.Show ("rewardedVideo", options);
						// The count goes up when the video is shown, not when it finishes, so
						// skipped or failed ads still use up a daily slot.
						PlayerManager.instance.dailyAdCount++;
					} 
				} else {
					NotificationUIManager.instance.ShowSimpleNotification(
						NotificationUIManager.LayoutStyle.Style_PlinkSad,
						new Layout_PlinkSad_Params ("Ad Load Failed!","Please check your internet connection or try again later.")
					);
				}
			} else {
				NotificationUIManager.instance.ShowSimpleNotification(
					NotificationUIManager.LayoutStyle.Style_PlinkSad,
					new Layout_PlinkSad_Params ("No More Ads!","Please come back tomorrow!")
				);
			}
		}
	}

	void ClickClose(EpicButton btn){
		Close ();
	}

	//Events//
	void HandleEvent_PlayerManager_BioBitsUpdate(int newBioBits){
		UpdateBioBits (newBioBits);
	}

	/// <summary>
	/// Only a finished video pays out, a fixed 50 BioBits. Skipped and failed results just explain
	/// why nothing was granted.
	/// </summary>
	void HandleAdCallback(ShowResult result){
		switch (result) {
		case ShowResult.Finished:
			PlayerManager.instance.totalBioBits += 50;
			AudioManager.instance.PlayUISound (AudioManager.UISoundTypes.Upgrade);
			NotificationUIManager.instance.ShowSimpleNotificationDark (
				NotificationUIManager.LayoutStyle.Style_TitleImage,
				new Layout_TitleImage_Params (EpicUtils.addCommas (50) + " BioBits Added!", GlobalSpriteManager.instance.spriteBioBit)
			);
			break;
		case ShowResult.Skipped:
			NotificationUIManager.instance.ShowSimpleNotification(
				NotificationUIManager.LayoutStyle.Style_PlinkSad,
				new Layout_PlinkSad_Params ("Ad Skipped!","Complete entire video to receive BioBits.")
			);
			break;
		case ShowResult.Failed:
			NotificationUIManager.instance.ShowSimpleNotification(
				NotificationUIManager.LayoutStyle.Style_PlinkSad,
				new Layout_PlinkSad_Params ("Ad Failed!","Check internet connection or try again later.")
			);
			break;
		}
	}

	void HandleClick_GameHub_BuyCurrency(){
		Open ();
	}
}
