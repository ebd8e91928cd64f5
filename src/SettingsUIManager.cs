/*
 * Runs the settings panel: sound and music toggles, version text, external links, a support email,
 * system info, and the in-run Continue and Give Up buttons. Awake registers the singleton, wires
 * the buttons, subscribes to open and close requests from the options and game hub screens and to
 * audio-enabled changes, then closes the panel. Open chooses which sub-panel to show based on
 * whether the active beast is alive, opens challenges during a run, and raises onOpen. Give Up and
 * Continue close the panel before raising their events. Both toggles are inverted: a toggle that
 * is on means that channel is muted.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsUIManager : MonoBehaviour
{
	public delegate void SettingsUIEvent();
	/// <summary>
	/// Each of these static events is null-checked before it is raised, and the click events fire
	/// only after the panel has closed.
	/// </summary>
	public static SettingsUIEvent onOpen;
	public static SettingsUIEvent onClickGiveUp;
	public static SettingsUIEvent onClickClose;
	public static SettingsUIEvent onClickDeleteSave;

	public TextMeshProUGUI textVersion;
	public TextMeshProUGUI textWarning;
	public TextMeshProUGUI textWaveInfo;
	public GameObject panelBrabeDorly;
	public GameObject panelBeastHubOnly;
	public Toggle toggleMusic;
	public Toggle toggleSound;

	public EpicButton btnSystemInfo;
	public EpicButton btnHelpFAQ;
	public EpicButton btnContactSupport;
	public EpicButton btnRate;
	public EpicButton btnNews;
	public EpicButton btnOtherGames;
	public EpicButton btnContinueEscape;
	public EpicButton btnGiveUp;
	public EpicButton btnExitBioBeasts;

	private static SettingsUIManager _instance;
	public static SettingsUIManager instance 
	{ 
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		btnSystemInfo.onClick		+= ClickSystemInfo;
		btnHelpFAQ.onClick			+= ClickHelpFAQ;
		btnContactSupport.onClick	+= ClickContactSupport;
		btnOtherGames.onClick		+= ClickOtherGames;
		btnRate.onClick				+= ClickRate;
		btnNews.onClick				+= ClickNews;
		btnContinueEscape.onClick	+= ClickContinueEscape;
		btnGiveUp.onClick			+= ClickGiveUp;
		btnExitBioBeasts.onClick	+= ClickExitBioBeasts;

		OptionsUIManager.onClickSettings 	+= HandleClick_Options_Settings;
		GameHubUIManager.onClickSettings 	+= HandleClick_GameHub_Settings;
		GameHubUIManager.onClickBeasts 		+= HandleClick_GameHub_Beasts;
		GameHubUIManager.onClickShop 		+= HandleClick_GameHub_Shop;
		AudioManager.onMusicEnabledChange	+= HandleEvent_AudioManager_MusicEnabledChange;
		AudioManager.onSoundEnabledChange	+= HandleEvent_AudioManager_SoundEnabledChange;

		toggleSound.onValueChanged.AddListener(ClickToggleSound);
		toggleMusic.onValueChanged.AddListener(ClickToggleMusic);

		Close();
	}
	
	void Start()
	{
		// Reads the version from GameManager, so GameManager.instance must already be set when
		// Start runs.
		textVersion.text = "Version " + GameManager.instance.Version_String;
		textWarning.text = "Your game data is all saved to this device.\nIf you delete the app, your data will be lost.";
	}

	private void Update()
	{
		// Android escape button clicked
		if (Input.GetKeyDown(KeyCode.Escape) && GameManager.instance.isActiveBeastAlive)
		{
			// Escape acts as the Continue button, which closes the panel and raises onClickClose;
			// Update only runs while the panel is active, and only during a live run.
			btnContinueEscape.SimulateClick();
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
		// Closing settings also closes challenges; the null check matters because Awake calls
		// Close, and ChallengesUIManager may not be registered yet.
		if (ChallengesUIManager.instance != null)
		{
			ChallengesUIManager.instance.Close();
		}	
	}

	public void Open()
	{
		gameObject.SetActive(true);

		// During a live run the wave name, the panelBrabeDorly panel and the challenges are shown;
		// otherwise only the hub-only panel appears.
		if (GameManager.instance.isActiveBeastAlive)
		{
			textWaveInfo.text = WaveManager.instance.currentWaveName;
			panelBrabeDorly.SetActive(true);
			panelBeastHubOnly.SetActive(false);
			ChallengesUIManager.instance.Open(false, false, false);
		}
		else
		{
			panelBrabeDorly.SetActive(false);
			panelBeastHubOnly.SetActive(true);			
		}

		if (onOpen != null)
			onOpen();
	}

	void ClickGiveUp(EpicButton btn)
	{
		// Closes first, so listeners of onClickGiveUp find the panel already hidden.
		Close();
		if (onClickGiveUp != null)
			onClickGiveUp();
	}

	void ClickExitBioBeasts(EpicButton btn)
	{
		ConfirmUIManager.instance.OpenQuitConfirm();
	}

	void ClickContinueEscape(EpicButton btn)
	{
		Close();
		if (onClickClose != null)
			onClickClose();
	}

	void ClickHelpFAQ(EpicButton btn)
	{
		Application.OpenURL("http://biobeasts.example/help/");
	}

	void ClickContactSupport(EpicButton btn)
	{
		string email = "support@biobeasts.example";
		string subject = EscapeString("BioBeasts Support");
		string header = "Please explain the issue you're having in detail below";
		string info = "\n\n" + GetSystemInfo();
		string description = "\n\nPlease explain the issue you're having in detail below\n----------------------------------------\n\nYour message...";
		// Header, system info and template are escaped as one body. EscapeString replaces the plus
		// signs that URL form-encoding uses for spaces with %20, so mail clients show real spaces.
		string body = EscapeString(header + info + description);
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	void ClickOtherGames(EpicButton btn)
	{
		Application.OpenURL("http://www.gamestudio.example");
	}	
	
	void ClickRate(EpicButton btn)
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.BrabeDor.BioBeasts");
	}		
	
	void ClickNews(EpicButton btn)
	{
		Application.OpenURL("http://biobeasts.example/tag/patch-notes/");
	}

	string EscapeString(string url)
	{
        return WWW.EscapeURL(url).Replace("+","%20");
	}

	string GetSystemInfo()
	{
		// Built line by line, with blank lines between groups; the same text feeds both the system
		// info popup and the support email body.
		string msg = string.Empty;
		
		msg += "Game Version: " + GameManager.instance.Version_String + "\n\n";
		
		msg += "Device Model: " + SystemInfo.deviceModel + "\n";
		msg += "OS: " + SystemInfo.operatingSystem + "\n\n";
		
		msg += "Processor: " + SystemInfo.processorType + "\n";
		msg += "System Memory: " + SystemInfo.systemMemorySize + "\n\n";
		
		msg += "Gfx Name: " + SystemInfo.graphicsDeviceName + "\n";
		msg += "Gfx Version: " + SystemInfo.graphicsDeviceVersion + "\n";
		msg += "Gfx Vendor: " + SystemInfo.graphicsDeviceVendor + "\n";
		msg += "Gfx Memory: " + SystemInfo.graphicsMemorySize + "\n";
		msg += "Max Texture: " + SystemInfo.maxTextureSize + "\n";
		msg += "NPOT Support: " + SystemInfo.npotSupport + "\n";
		
		return msg;
	}

	void ClickSystemInfo(EpicButton btn)
	{
		string info = GetSystemInfo();
		NotificationUIManager.instance.ShowSimpleNotification(NotificationUIManager.LayoutStyle.Style_SystemInfo, new Layout_SystemInfo_Params(info), null);
	}

	/// <summary>
	/// The toggle's on state means muted, so isOn true turns sound off; the click sound plays only
	/// when sound is being turned back on, so it can be heard.
	/// </summary>
	public void ClickToggleSound(bool isDisabled)
	{
		AudioManager.instance.isSoundEnabled = !isDisabled;

		if (!isDisabled)
		{
			AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Standard);
		}
	}	
	
	public void ClickToggleMusic(bool isDisabled)
	{
		AudioManager.instance.isMusicEnabled = !isDisabled;

		if (!isDisabled)
		{
			AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Standard);
		}
	}

	private void HandleClick_Options_Settings()
	{
		Open();
	}

	private void HandleClick_GameHub_Settings()
	{
		Open();
	}

	/// <summary>
	/// Leaving for the beasts or shop screens closes settings; the two settings handlers above
	/// reopen it.
	/// </summary>
	private void HandleClick_GameHub_Beasts()
	{
		Close();
	}

	private void HandleClick_GameHub_Shop()
	{
		Close();
	}

	private void HandleEvent_AudioManager_SoundEnabledChange(bool isEnabled)
	{
		// Mirrors AudioManager changes back onto the toggle with the same inversion, so the toggle
		// stays correct when sound is changed elsewhere.
		toggleSound.isOn = !isEnabled;
	}

	private void HandleEvent_AudioManager_MusicEnabledChange(bool isEnabled)
	{
		toggleMusic.isOn = !isEnabled;
	}



}
