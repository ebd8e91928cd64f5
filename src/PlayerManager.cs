/*
 * Keeps the player's saved progress values (BioBits, the 2x multiplier flag, completed runs, daily
 * ad count, ad reset time and daily reward time) and announces each change through a static
 * delegate. The values arrive when SaveManager raises its load-complete event. The handler assigns
 * them through the properties so every listener fires, parses the two times only when GameManager
 * reports the session time as OK, and then calls SaveManager.LoadOk.
 */
using System;
using System.Globalization;
using UnityEngine;

public class PlayerManager : MonoBehaviour {
	
	public delegate void CurrencyEvent(int newCurrency);
	public static CurrencyEvent onBioBitsUpdate;
	
	public delegate void MultiplierEvent(bool hasMultiplier);
	public static MultiplierEvent onBioBitsMultiplierUpdate;
	
	public delegate void CompleteRunEvent(int completedRuns);
	public static CompleteRunEvent onCompletedRun;
	
	public delegate void AdCountEvent(int adCount);
	public static AdCountEvent onAdCountChange;
	
	public delegate void AdTimeEvent(DateTime adResetTime);
	public static AdTimeEvent onAdTimeReset;
	
	public delegate void DailyRewardEvent(DateTime rewardTime);
	public static DailyRewardEvent onDailyReward;
	
	#region Instance
	private static PlayerManager _instance;
	
	public static PlayerManager instance {
		get { return _instance; }
	}
	
	#endregion
	
	#region Pubic Properties
	// BioBits does not necessarily need to tie directly to SaveManager. SaveManager will simply just save it, as long as it's set in time.
	public int totalBioBits {
		get { return _totalBioBits; }
		set {
			// Negative totals are clamped to zero, so setting -50 stores 0, and listeners receive
			// the clamped value.
			_totalBioBits = Mathf.Max(0, value);
			if (onBioBitsUpdate != null) onBioBitsUpdate(_totalBioBits);
		}
	}
	
	public bool has2xBioBitsMultiplier {
		get { return _has2xBioBitsMultiplier; }
		set {
			// Assigning the value it already holds does nothing, so the multiplier listener fires
			// only on a real change.
			if (value == _has2xBioBitsMultiplier) return;
			
			Debug.Log ("Set 2X Multiplier Property: " + value);
			
			_has2xBioBitsMultiplier = value;
			if (onBioBitsMultiplierUpdate != null) onBioBitsMultiplierUpdate(value);
		}
	}
	
	public int completedRuns {
		get { return _completedRuns; }
		set {
			// Unlike the multiplier, this setter and the ones below notify listeners even when the
			// value is unchanged.
			_completedRuns = value;
			if (onCompletedRun != null) onCompletedRun(_completedRuns);
		}
	}
	
	public int dailyAdCount {
		get{ return _dailyAdCount; }
		set{
			_dailyAdCount = value;
			if (onAdCountChange != null) onAdCountChange(value);
		}
	}
	
	public DateTime adWatchResetTime {
		get{ return _adWatchResetTime; }
		set{
			_adWatchResetTime = value;
			if (onAdTimeReset != null) onAdTimeReset(value);
		}
	}
	
	public DateTime dailyRewardTime {
		get{ return _dailyRewardTime; }
		set{
			_dailyRewardTime = value;
			if (onDailyReward != null) onDailyReward(value);
		}
	}
	
	#endregion
	
	#region Member Variables
	private int _totalBioBits;
	private bool _has2xBioBitsMultiplier;
	private int _completedRuns;
	private int _dailyAdCount;
	private DateTime _adWatchResetTime;
	private DateTime _dailyRewardTime;
	#endregion
	
	void Awake() {
		_instance = this;
		SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
	}
	
	void OnDestroy() {
		SaveManager.onLoadSaveDataComplete -= HandleEvent_SaveManager_LoadSaveDataComplete;
	}
	
	void HandleEvent_SaveManager_LoadSaveDataComplete (SaveBlob saveBlob)
	{
		totalBioBits = saveBlob.totalBioBits;
		has2xBioBitsMultiplier = saveBlob.biobitsMultiplier;
		completedRuns = saveBlob.completedRuns;
		dailyAdCount = saveBlob.adsWatched;
		
		// If the session time is not OK, both times keep their current values and their events do
		// not fire.
		if (GameManager.instance.sessionTimeOK) {
			// ParseExact with "O" accepts only the round-trip format and throws otherwise, so
			// LoadOk would not be reached.
			dailyRewardTime = DateTime.ParseExact(saveBlob.dailyRewardTime, "O", CultureInfo.InvariantCulture);
			adWatchResetTime = DateTime.ParseExact(saveBlob.adResetTime, "O", CultureInfo.InvariantCulture);
		}
		
		SaveManager.instance.LoadOk();
	}
}
