/*
 * Shows the settings button only during play after the first wave. It opens on the start of any
 * wave above 0 and closes on new-game load, give up, last enemy killed or beast death. Clicks are
 * passed on to listeners through the static onClickSettings.
 */
using UnityEngine;

public class OptionsUIManager : MonoBehaviour {
		
	public EpicButton btnSettings;

	public delegate void OptionsUIEvent();
	/// <summary>
	/// Static, so listeners subscribe without a reference to this instance.
	/// </summary>
	public static OptionsUIEvent onClickSettings;

	private static OptionsUIManager _instance;
	public static OptionsUIManager instance
	{
		get { return _instance; }
	}

	private void Awake()
	{
		_instance = this;
		
		btnSettings.onClick += ClickSettings;

		SettingsUIManager.onClickGiveUp += HandleClick_Settings_GiveUp;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
		WaveManager.onWaveStart += HandleEvent_WaveStart;
		WaveManager.onLastEnemyKilled += HandleEvent_Wave_LastEnemyKilled;
		Beast.onDeath += HandleEvent_Beast_Death;

		Close();
	}

	/// <summary>
	/// The static events would otherwise keep calling handlers on this destroyed instance.
	/// </summary>
	private void OnDestroy()
	{
		SettingsUIManager.onClickGiveUp -= HandleClick_Settings_GiveUp;
		LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;
		WaveManager.onWaveStart -= HandleEvent_WaveStart;
		WaveManager.onLastEnemyKilled -= HandleEvent_Wave_LastEnemyKilled;
		Beast.onDeath -= HandleEvent_Beast_Death;
	}
	
	public void Open()
	{
		gameObject.SetActive(true);
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	private void ClickSettings(EpicButton btn)
	{
		// The null check skips the call when there are no subscribers.
		if (onClickSettings != null)
			onClickSettings();
	}

	private void HandleLoad_NewGame()
	{
		Close();
	}

	private void HandleClick_Settings_GiveUp()
	{
		Close();
	}

	/// <summary>
	/// Wave 0 leaves the button hidden, and wave 1 or higher opens it.
	/// </summary>
	private void HandleEvent_WaveStart(int currentWave)
	{
		if (currentWave > 0)
			Open();
	}

	private void HandleEvent_Wave_LastEnemyKilled()
	{
		Close();
	}

	private void HandleEvent_Beast_Death()
	{
		Close();
	}
}
