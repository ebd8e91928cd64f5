using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Shared yes/no dialog; each opener passes a price and a callback that runs on Yes after the price
/// is deducted.
/// </summary>
public class ConfirmUIManager : MonoBehaviour 
{
	// --------------------------------------------------------------------------------------------
	#region Type Defs
	// --------------------------------------------------------------------------------------------
	public delegate void ConfirmFunction();

	enum IconType {
		None,
		Small,
		Large,
		XLarge,
		Challenge,
	}

	enum BackgroundColor {
		Blue,
		Red,
	}
	#endregion

	// --------------------------------------------------------------------------------------------
	#region Public accessors
	// --------------------------------------------------------------------------------------------
	public GameObject imageBlueInlay;
	public GameObject imageRedInlay;

	public TextMeshProUGUI textConfirmTitle;
	public TextMeshProUGUI textConfirmSubtitle;
	public TextMeshProUGUI textConfirmDesc;
	public TextMeshProUGUI textConfirmPrice;
	public FontSizer_TMP textConfirmDesc_Sizer;

	public GameObject imageBioBits;

	public EpicButton btnConfirmYes;
	public EpicButton btnConfirmNo;

	public Image imageIconXLarge;
	public Image imageIconLarge;
	public Image imageIconSmall;

	public GameObject imageChallenge;
	public Image imageIconChallenge;

	public EpicButton btnDisabler;

	public Sprite spriteBioBits;
	public Sprite spriteQuit;

	// --------------------------------------------------------------------------------------------
	#region Private accessors
	// --------------------------------------------------------------------------------------------
	ConfirmFunction _confirmFunction;

	/// <summary>
	/// Deducted on Yes; kept at 0 whenever the player cannot afford it, so a refused purchase costs
	/// nothing.
	/// </summary>
	int _savedPrice;
	/// <summary>
	/// Price remembered only for the "not enough" message text.
	/// </summary>
	int _savedNotEnough;
	#endregion

	// ----------------------------------------------------------------------------
	#region Singleton
	// ----------------------------------------------------------------------------
	public static ConfirmUIManager instance { get { return _instance; } }
	static ConfirmUIManager _instance;
	#endregion
	#endregion

	// --------------------------------------------------------------------------------------------
	#region Start / Destroy
	// --------------------------------------------------------------------------------------------
	void Awake ()
	{
		// Last awakened instance wins; OpenQuitConfirm and OpenSurvivalConfirm are reached through
		// this.
		_instance = this;

		btnConfirmNo.onClick += ClickNo;
		btnConfirmYes.onClick += ClickYes;
		btnDisabler.onClick += ClickDisabler;

		ListItemMutation.onClickBuyMutation += HandleClick_ListItem_BuyMutation;
		BeastSelectUIManager.onClickUnlockBeast += HandleClick_BeastSelect_UnlockBeast;
		BeastSelectUIManager.onClickBuySerum += HandleClick_BeastSelect_BuySerum;
		WaveOverUIManager.onClickBuySerum += HandleClick_WaveOver_BuySerum;
		ChallengeUIRecord.onClickReplace += HandleClick_ChallengeRecord_Replace;

		imageRedInlay.SetActive (false);
		imageBioBits.SetActive (false);
	}

	void Start () {
		Close ();
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape always acts as No, closing the dialog without running the callback.
			btnConfirmNo.SimulateClick ();
		}
	}
	#endregion

	// --------------------------------------------------------------------------------------------
	#region Open / Close
	// --------------------------------------------------------------------------------------------
	public void Open ()
	{
		gameObject.SetActive (true);
	}

	public void Close ()
	{
		gameObject.SetActive (false);
	}

	/// <summary>Opens the shop screen</summary>
	void OpenShop ()
	{
		// Goes through the hub's currency button, so the shop opens exactly as a real tap would.
		GameHubUIManager.instance.btnBuyCurrency.SimulateClick ();
	}
	#endregion

	// --------------------------------------------------------------------------------------------
	#region EVENTS
	// --------------------------------------------------------------------------------------------
	/// <summary>Close the confirm dialog when the user clicks with no event</summary>
	void ClickDisabler(EpicButton btn)
	{
		Close ();
	}
	void ClickNo (EpicButton btn)
	{
		Close ();
	}

	/// <summary>User has clicked 'Yes', start a particular routine</summary>
	void ClickYes (EpicButton btn)
	{
		// Deducts before the callback, so the callback already sees the reduced balance.
		if (_savedPrice > 0) {
			PlayerManager.instance.totalBioBits -= _savedPrice;
		}

		// Closed before the callback runs, because NotEnoughBioBits reopens this same dialog and
		// would otherwise be hidden again.
		Close ();

		// Call the function that we saved from when we opened the confirm window
		if (_confirmFunction != null) {
			_confirmFunction ();
		}
	}

	/// <summary>Confirm when the player wants to buy or upgrade a mutation</summary>
	void HandleClick_ListItem_BuyMutation (Mutation mutation, ConfirmFunction function)
	{
		var action = (mutation.currentLevel > 0) ? "Upgrade" : "Unlock";

		ShowConfirm (IconType.Small, MutationManager.instance.GetIconById (mutation.mutId, MutationManager.IconStyle.Max), 
			BackgroundColor.Blue, action + " " + mutation.name, string.Empty, mutation.GetDescription(true), 
			mutation.priceForNextLevel, function);
	}

	/// <summary>Confirm when the player wants to buy and unlock a beast</summary>
	void HandleClick_BeastSelect_UnlockBeast (EpicButtonAvatar beastAvatar, ConfirmFunction function)
	{
		ShowConfirm (IconType.XLarge, beastAvatar.colorHead, 
			BackgroundColor.Blue, "Unlock " + beastAvatar.beastData.beastName, string.Empty, "Are you sure you want to unlock " + beastAvatar.beastData.beastName + "?", 
			beastAvatar.beastData.price, function);
	}

	/// <summary>Confirm when the player wants to buy a serum</summary>
	void HandleClick_BeastSelect_BuySerum (EpicButtonSerum btnSerum, ConfirmFunction function)
	{
		ShowConfirm (IconType.Large, btnSerum.spriteSerum, 
			BackgroundColor.Blue, "Buy 1 " + btnSerum.serum.name, string.Empty, btnSerum.serum.description, 
			btnSerum.serum.price, function);
	}

	/// <summary>Confirm when the player wants to buy a serum on the wave over screen</summary>
	void HandleClick_WaveOver_BuySerum (EpicButtonSerum btnSerum, ConfirmFunction function)
	{
		ShowConfirm (IconType.Large, btnSerum.spriteSerum, 
			BackgroundColor.Blue, "Buy 1 " + btnSerum.serum.name, string.Empty, btnSerum.serum.description, 
			btnSerum.serum.price, function);
	}

	/// <summary>Confirm when the player wants to buy a new challenge</summary>
	void HandleClick_ChallengeRecord_Replace (ChallengeUIRecord challengeRecord, ConfirmFunction function)
	{
		// Replacing a challenge has a fixed price of 100 BioBits.
		ShowConfirm (IconType.Challenge, challengeRecord.iconChallenge.sprite, 
			BackgroundColor.Blue, "Replace challenge?", string.Empty, challengeRecord.challenge.GetDescription(), 100, function);
	}
	#endregion

	// --------------------------------------------------------------------------------------------
	#region Misc
	// --------------------------------------------------------------------------------------------
	/// <summary>Basic quit confirm</summary>
	public void OpenQuitConfirm ()
	{
		ShowConfirm (IconType.Small, spriteQuit, BackgroundColor.Red, "Exit BioBeasts?", string.Empty, string.Empty, 0, GameManager.instance.QuitGame);
	}

	/// <summary>Basic survival mode confirm</summary>
	public void OpenSurvivalConfirm (ConfirmFunction function)
	{
		// Survival mode has a fixed price of 250 BioBits.
		ShowConfirm (IconType.Small, spriteQuit, BackgroundColor.Blue, "Play Survival Mode?", string.Empty, string.Empty, 250, function);
	}

	/// <summary>
	/// Overwrites every visible field and the saved price and callback each time, so no state
	/// carries over from an earlier confirm.
	/// </summary>
	void ShowConfirm (IconType iconType, Sprite iconSprite, BackgroundColor backgroundColor, string title, string subtitle, string description, 
		int price, ConfirmFunction confirmFunction)
	{
		// Show
		Open ();

		// Enable/Disable the icon enums
		imageIconSmall.enabled = (iconType == IconType.Small);
		imageIconLarge.enabled = (iconType == IconType.Large);
		imageIconXLarge.enabled = (iconType == IconType.XLarge);
		// The challenge icon sits inside its own object, so the whole object is toggled rather
		// than the image.
		imageChallenge.SetActive (iconType == IconType.Challenge);

		// Set the actual icons based on the same enums, so we don't have to set two objects
		if (iconType == IconType.Small) {
			imageIconSmall.sprite = iconSprite;
		} else if (iconType == IconType.Large) {
			imageIconLarge.sprite = iconSprite;
		} else if (iconType == IconType.XLarge) {
			imageIconXLarge.sprite = iconSprite;		
		} else if (iconType == IconType.Challenge) {
			imageIconChallenge.sprite = iconSprite;
		}

		// Color of the confirm window (e.g. blue for most confirms but red for "Quit Game?")
		if (backgroundColor == BackgroundColor.Blue) {
			imageBlueInlay.SetActive (true);
			imageRedInlay.SetActive (false);
		} else if (backgroundColor == BackgroundColor.Red) {
			imageBlueInlay.SetActive (false);
			imageRedInlay.SetActive (true);
		}

		// Set actual text values
		textConfirmTitle.text = title;
		textConfirmSubtitle.text = subtitle;
		textConfirmDesc_Sizer.UpdateText (description);

		// BioBits
		if (price > 0) {
			textConfirmPrice.text = EpicUtils.addCommas (price);
			imageBioBits.SetActive (true);

			// Make sure there's enough coins to buy, or just warn the user
			var enoughBits = (PlayerManager.instance.totalBioBits >= price);
			if (enoughBits) {
				_savedPrice = price;
				_confirmFunction = confirmFunction;		// On Yes, proceed with the saved function

			} else {
				_savedPrice = 0;
				_savedNotEnough = price;
				// Yes then shows the shortfall dialog instead of the purchase; the real callback
				// is dropped.
				_confirmFunction = NotEnoughBioBits;	// On Yes, show "not enough bits" message

				// Colors the price red using TextMesh Pro rich text.
				textConfirmPrice.text = "<color=red>" + textConfirmPrice.text + "</color>";
			}

		} else {
			textConfirmPrice.text = string.Empty;
			imageBioBits.SetActive (false);
			// Free confirms run their callback with nothing deducted.
			_savedPrice = 0;
			_confirmFunction = confirmFunction;
		}
	}

	/// <summary>Show the not enough bits message</summary>
	void NotEnoughBioBits ()
	{
		AudioManager.instance.PlayUISound (AudioManager.UISoundTypes.Standard);

		// Price is 0, so Yes here deducts nothing and just opens the shop.
		ShowConfirm (IconType.Small, 
			spriteBioBits, 
			BackgroundColor.Red, 
			"Not Enough BioBits!", 
			string.Empty,
			"You need " + EpicUtils.addCommas (_savedNotEnough) + " BioBits.\nOpen the BioBits Shop?", 
			0, 
			OpenShop);
	}
	#endregion
}
