/*
 * Drives the main hub screen: its tab buttons and currency button forward clicks as static events,
 * and it shows a comma-formatted BioBits balance. It hides itself on a new-game load and shows
 * itself on a beast-select load, both signalled by LoadingDoorsUIManager. Escape opens a quit
 * confirmation only when no other screen should handle the key first.
 */
using UnityEngine;
using TMPro;

public class GameHubUIManager:MonoBehaviour
{
	public delegate void GameHubUIEvent ();

	public EpicButton btnBeasts;

	public EpicButton btnShop;

	public EpicButton btnSettings;

	public EpicButton btnBuyCurrency;

	public TextMeshProUGUI textCurrency;

	/// <summary>
	/// Static so listeners can subscribe without a reference to the hub. CurrencyShopUIManager
	/// subscribes to onClickBuyCurrency.
	/// </summary>
	public static GameHubUIManager.GameHubUIEvent onClickBeasts;

	public static GameHubUIManager.GameHubUIEvent onClickShop;

	public static GameHubUIManager.GameHubUIEvent onClickSettings;

	public static GameHubUIManager.GameHubUIEvent onClickBuyCurrency;

	private static GameHubUIManager _instance;

	public static GameHubUIManager instance {
		get { return _instance; }
	}

	void Awake ()
	{
		_instance = this;
		btnBeasts.onClick += ClickBeasts;
		btnShop.onClick += ClickShop;
		btnSettings.onClick += ClickSettings;
		btnBuyCurrency.onClick += ClickBuyCurrency;

		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
		LoadingDoorsUIManager.onLoad_BeastSelect += HandleLoad_BeastSelect;
		PlayerManager.onBioBitsUpdate += HandleEvent_PlayerManager_BioBitsUpdate;

		btnBeasts.SetGroup (EpicButton.BtnGroups.GameHubTabs);
		btnShop.SetGroup (EpicButton.BtnGroups.GameHubTabs);
		btnSettings.SetGroup (EpicButton.BtnGroups.GameHubTabs);

		// The hub stays hidden until the beast-select load event opens it.
		Close ();
	}

	void Start ()
	{
		UpdateBioBits (PlayerManager.instance.totalBioBits);
	}

	void Update ()
	{
		// Escape asks to quit only when no loading disabler is up, no active beast is alive, and
		// none of the confirm, shop or challenges panels is open. Those screens handle Escape
		// themselves, so this keeps two dialogs from opening at once.
		if (Input.GetKeyDown (KeyCode.Escape)
		    && !LoadingDoorsUIManager.instance.imageDisabler.activeSelf
		    && !GameManager.instance.isActiveBeastAlive
		    && !ConfirmUIManager.instance.isActiveAndEnabled
		    && !CurrencyShopUIManager.instance.isActiveAndEnabled
		    && !ChallengesUIManager.instance.isActiveAndEnabled) {
			
			ConfirmUIManager.instance.OpenQuitConfirm ();
		}
	}

	void Open ()
	{
		gameObject.SetActive (true);
	}

	void Close ()
	{
		gameObject.SetActive (false);
	}

	void ClickBeasts (EpicButton btn)
	{
		// The null check is needed because invoking a delegate with no subscribers throws a
		// NullReferenceException.
		if (GameHubUIManager.onClickBeasts != null)
			onClickBeasts ();
	}

	void ClickShop (EpicButton btn)
	{
		if (GameHubUIManager.onClickShop != null)
			onClickShop ();
	}

	void ClickSettings (EpicButton btn)
	{
		if (GameHubUIManager.onClickSettings != null)
			onClickSettings ();
	}

	void ClickBuyCurrency (EpicButton btn)
	{
		if (GameHubUIManager.onClickBuyCurrency != null)
			onClickBuyCurrency ();
	}

	//Events
	void HandleEvent_PlayerManager_BioBitsUpdate (int newBioBits)
	{
		UpdateBioBits (newBioBits);
	}

	void HandleLoad_NewGame ()
	{
		Close ();
	}

	void HandleLoad_BeastSelect ()
	{
		Open ();
	}

	//UI functions
	void UpdateBioBits (int bioBits)
	{
		textCurrency.text = EpicUtils.addCommas (bioBits);
	}
}
