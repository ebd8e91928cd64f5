/*
 * Spawns short-lived floating popups from pooled prefabs: scrap, damage, critical hits, rampage
 * banners, countdowns and disabled-action messages. Each Create helper fills a PopupParams with a
 * type, message, world position, size fractions and timing. It then passes that to CreatePopup,
 * which picks the prefab by type and the parent loader by layer, spawns through ObjectPool and
 * starts the Popup. Awake registers the singleton and subscribes to enemy, beast and game-manager
 * events, so combat popups appear without direct calls; OnDestroy removes the same handlers.
 * DestroyPopups clears pooled popups and both loaders, and runs on end-game cleanup and before
 * every disabled message.
 */
using UnityEngine;

public class PopupUIManager : MonoBehaviour
{
	/// <summary>
	/// Scrap at or above this amount uses the larger, longer-lasting popup; for example, 99 gives
	/// the small popup and 100 the large one.
	/// </summary>
	private const int Large_Scrap_Threshold = 100;

	public GameObject popupPrefab;
	public GameObject popupScrapPrefab;
	public GameObject popupLargeScrapPrefab;
	public GameObject popupOnBackgroundPrefab;
	public GameObject popupDamagePrefab;
	public GameObject popupCriticalPrefab;
	public GameObject popupRampagePrefab;
	public GameObject popupScrapBonusPrefab;
	public GameObject popupPauseCountdownPrefab;
	public GameObject popupTextYellowPrefab;
	public GameObject loaderPopup;
	public GameObject loaderPopupHigh;
	public GameObject imageDisabler;

	/// <summary>
	/// World-space offsets added to each popup's anchor so every type sits at its own height; the
	/// negative ones put damage and crit text below the enemy.
	/// </summary>
	private readonly Vector3 Scrap_Offset = new Vector3(0f, 0.2f, 0f);
	private readonly Vector3 Damage_Offset = new Vector3(0f, -0.3f, 0f);
	private readonly Vector3 Boss_Scrap_Offset = new Vector3(0f, 0.5f, 0f);
	private readonly Vector3 Crit_Offset = new Vector3(0f, -0.045f, 0f);
	private readonly Vector3 Rampage_Offset = new Vector3(0f, 1.62f, 0f);
	private readonly Vector3 Rampage_Scrap_Offset = new Vector3(0f, 1.25f, 0f);

	private static PopupUIManager _instance;
	public static PopupUIManager instance 
	{ 
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		// These events are static and outlive this object, which is why OnDestroy removes each
		// handler added here.
		Enemy.onDeath 		+= HandleEvent_Enemy_Death;
		Enemy.onTakeDamage 	+= HandleEvent_Enemy_TakeDamage;
		Enemy.onCrit		+= HandleEvent_Enemy_Crit;
		Beast.onRampageEnd	+= HandleEvent_Beast_Rampage;
		GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

		// The disabler overlay starts hidden; only ShowDisabler and HideDisabler change it.
		imageDisabler.SetActive(false);
	}

	void OnDestroy()
	{
		Enemy.onDeath 		-= HandleEvent_Enemy_Death;
		Enemy.onTakeDamage 	-= HandleEvent_Enemy_TakeDamage;
		Enemy.onCrit		-= HandleEvent_Enemy_Crit;
		Beast.onRampageEnd	-= HandleEvent_Beast_Rampage;
		GameManager.onEndGameCleanup -= HandleEvent_GameManager_EndGameCleanup;
	}

	public void CreatePopup(PopupParams popupParams)
	{
		// Unlisted types fall back to the plain text prefab inside GetPopupPrefab.
		GameObject popupPrefab = GetPopupPrefab(popupParams.popupType);

		Transform loader;
		// Any value other than High, including an unset default, parents the popup under the
		// normal loader.
		switch (popupParams.popupLoader)
		{
			case PopupParams.PopupLoader.Normal:
				loader = loaderPopup.transform;
				break;
			case PopupParams.PopupLoader.High:
				loader = loaderPopupHigh.transform;
				break;
			default:
				loader = loaderPopup.transform;
				break;
		}			

		// The width and height fractions from the params are passed straight to the pool together
		// with the chosen parent.
		GameObject gameObjPopup = ObjectPool.SpawnPopup(popupPrefab, popupParams.percentOfScreenWidth, popupParams.percentOfScreenHeight, loader);

		// Scale is forced to one after spawning, whatever scale the pooled instance or its new
		// parent left it with.
		gameObjPopup.transform.localScale = Vector3.one;

		// Params are applied before CustomActivate and StartPopup, so the popup starts with this
		// call's message and timing.
		Popup popup = gameObjPopup.GetComponent<Popup>();
		popup.SetParams(popupParams);
		popup.CustomActivate();	
		popup.StartPopup();
	}

	/// <summary>
	/// Text and any unlisted type both map to popupPrefab, so a new PopupType with no case here
	/// silently gets the plain text prefab.
	/// </summary>
	public GameObject GetPopupPrefab(PopupParams.PopupType type)
	{
		GameObject popupPrefab;
		switch (type)
		{
			case(PopupParams.PopupType.Scrap):
				popupPrefab = popupScrapPrefab;
				break;
			case(PopupParams.PopupType.LargeScrap):
				popupPrefab = popupLargeScrapPrefab;
				break;
			case(PopupParams.PopupType.Text):
				// The explicit this is needed because the local variable shadows the field of the
				// same name.
				popupPrefab = this.popupPrefab;
				break;
			case(PopupParams.PopupType.TextOnBackground):
				popupPrefab = popupOnBackgroundPrefab;
				break;
			case(PopupParams.PopupType.Damage):
				popupPrefab = popupDamagePrefab;
				break;
			case(PopupParams.PopupType.Critical):
				popupPrefab = popupCriticalPrefab;
				break;
			case(PopupParams.PopupType.Rampage):
				popupPrefab = popupRampagePrefab;
				break;
			case(PopupParams.PopupType.ScrapBonus):
				popupPrefab = popupScrapBonusPrefab;
				break;
			case(PopupParams.PopupType.PauseCountdown):
				popupPrefab = popupPauseCountdownPrefab;
				break;
			case(PopupParams.PopupType.TextYellow):
				popupPrefab = popupTextYellowPrefab;
				break;
			default:
				popupPrefab = this.popupPrefab;
				break;
		}
		return popupPrefab;
	}

	public void CreateScrapPopup(int scrap, Vector3 enemyPosition)
	{
		PopupParams popupParams = new PopupParams();
		popupParams.popupType = PopupParams.PopupType.Scrap;
		popupParams.msg = scrap.ToString();
		popupParams.worldPosition = enemyPosition + Scrap_Offset;
		popupParams.percentOfScreenWidth = 0.2f;
		popupParams.percentOfScreenHeight = 0.035f;
		popupParams.durationSeconds = 0.6f;
		popupParams.fadeOut = true;
		popupParams.fadeOutDuration = 0.25f;
		
		CreatePopup(popupParams);
	}

	public void CreateLargeScrapPopup(int scrap, Vector3 enemyPosition)
	{
		// Values below 1000 skip comma formatting; for example, 999 shows "999", while 12345 goes
		// through addCommas.
		string scrapString = scrap < 1000 ? scrap.ToString() : EpicUtils.addCommas(scrap);

		PopupParams popupParams = new PopupParams();
		popupParams.popupType = PopupParams.PopupType.LargeScrap;
		popupParams.msg = scrapString;
		popupParams.worldPosition = enemyPosition + Scrap_Offset;
		popupParams.percentOfScreenWidth = 0.2f;
		popupParams.percentOfScreenHeight = 0.06f;
		popupParams.durationSeconds = 1.1f;
		popupParams.fadeOut = true;
		popupParams.fadeOutDuration = 0.2f;
		
		CreatePopup(popupParams);
	}

	public void CreateDisabledPopup(string msg, Vector3? offset = null)
	{
		// Clearing every popup first means that repeated taps on a locked control replace the
		// previous message instead of stacking new ones.
		DestroyPopups();

		// The error sound plays each time, even when the message replaces an identical one.
		AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Error);

		PopupParams popupParams = new PopupParams();
		popupParams.popupType = PopupParams.PopupType.TextOnBackground;
		popupParams.msg = msg;

		// A null offset places the message at the world origin; otherwise the offset is used as
		// the position itself and is not added to anything.
		if (offset == null)
		{
			popupParams.worldPosition = Vector3.zero;
		}
		else
		{
			popupParams.worldPosition = offset.Value;
		}
		popupParams.percentOfScreenWidth = 0.8f;
		popupParams.percentOfScreenHeight = 0.15f;
		popupParams.durationSeconds = 3f;
		popupParams.fadeOut = true;
		popupParams.fadeOutDuration = 0.25f;
		// Unlike the combat popups, this one goes under the high loader, which DestroyPopups also
		// clears.
		popupParams.popupLoader = PopupParams.PopupLoader.High;
		
		CreatePopup(popupParams);
	}

	public void CreateDamagePopup(int damage, Vector3 enemyPosition)
	{
		PopupParams popupParams = new PopupParams();
		popupParams.popupType = PopupParams.PopupType.Damage;
		popupParams.msg = damage.ToString();
		popupParams.worldPosition = enemyPosition + Damage_Offset;
		popupParams.percentOfScreenWidth = 0.19f;
		popupParams.percentOfScreenHeight = 0.026f;
		popupParams.durationSeconds = 0.6f;
		popupParams.fadeOut = true;
		popupParams.fadeOutDuration = 0.25f;
		
		CreatePopup(popupParams);
	}
	
	public void CreateCriticalPopup(Vector3 enemyPosition)
	{
		PopupParams popupParams = new PopupParams();
		popupParams.popupType = PopupParams.PopupType.Critical;
		popupParams.msg = "CRITICAL!";
		popupParams.worldPosition = enemyPosition + Crit_Offset;
		popupParams.percentOfScreenWidth = 0.3f;
		popupParams.percentOfScreenHeight = 0.03f;
		popupParams.durationSeconds = 0.6f;
		popupParams.fadeOut = true;
		popupParams.fadeOutDuration = 0.25f;
		
		CreatePopup(popupParams);
	}

	public void CreateRampagePopup(int killCount, int scoreBonus)
	{
		// rampage string
		PopupParams popupParams = new PopupParams();
		popupParams.msg = killCount + " Bot Rampage!";
		popupParams.popupType = PopupParams.PopupType.Rampage;
		// Both rampage lines are anchored to the active beast rather than to an enemy, 1.62 and
		// 1.25 units up, so the scrap line sits below the banner; activeBeastObject must exist
		// when this is called.
		popupParams.worldPosition = GameManager.instance.activeBeastObject.transform.position + Rampage_Offset;
		popupParams.percentOfScreenWidth = 0.85f;
		popupParams.percentOfScreenHeight = 0.035f;
		popupParams.durationSeconds = 1.5f;
		popupParams.fadeOut = true;
		popupParams.fadeOutDuration = 0.3f;		
		
		CreatePopup(popupParams);

		// scrap string
		PopupParams scrapBonusParams = new PopupParams();
		// addCommas is applied at any size here, unlike the large scrap popup, which only uses it
		// from 1000 upward.
		scrapBonusParams.msg = EpicUtils.addCommas(scoreBonus) + " Scrap";
		scrapBonusParams.popupType = PopupParams.PopupType.ScrapBonus;
		scrapBonusParams.worldPosition = GameManager.instance.activeBeastObject.transform.position + Rampage_Scrap_Offset;
		scrapBonusParams.percentOfScreenWidth = 0.85f;
		scrapBonusParams.percentOfScreenHeight = 0.035f;
		scrapBonusParams.durationSeconds = 1.5f;
		scrapBonusParams.fadeOut = true;
		scrapBonusParams.fadeOutDuration = 0.3f;		
		
		CreatePopup(scrapBonusParams);
	}

	public void CreateCountdownPopup(int number, float durationSeconds)
	{
		PopupParams popupParams = new PopupParams();
		// Zero or below shows "GO!", so a countdown of 3, 2, 1, 0 ends on "GO!".
		popupParams.msg = number > 0 ? number.ToString() : "GO!";
		popupParams.popupType = PopupParams.PopupType.PauseCountdown;
		popupParams.worldPosition = GameManager.instance.activeBeastObject.transform.position;
		popupParams.percentOfScreenWidth = 1f;
		popupParams.percentOfScreenHeight = 0.2f;
		// The caller sets the duration, and the helper turns on useRealTime with no fade, unlike
		// every other helper here.
		popupParams.durationSeconds = durationSeconds;
		popupParams.useRealTime = true;
		
		CreatePopup(popupParams);
	}

	public void DestroyPopups()
	{
		// Pool cleanup covers the scrap, plain text and background-text prefabs; the two child
		// sweeps then remove whatever is still parented under either loader.
		ObjectPool.DestroyAll(popupScrapPrefab);
		ObjectPool.DestroyAll(popupPrefab);
		ObjectPool.DestroyAll(popupOnBackgroundPrefab);
		EpicUtils.DestroyAllChildren(loaderPopup);
		EpicUtils.DestroyAllChildren(loaderPopupHigh);
	}

	void HandleEvent_Enemy_Crit(Enemy enemy)
	{
		CreateCriticalPopup(enemy.transform.position);
	}

	void HandleEvent_Beast_Rampage(int killCount, int scoreBonus)
	{
		CreateRampagePopup(killCount, scoreBonus);
	}

	void HandleEvent_Enemy_TakeDamage(DelegateParams.EnemyDamage enemyDamageParams)
	{
		// Enemies worth zero scrap never show damage numbers, and each hit can also opt out
		// through showDamagePopup.
		if (enemyDamageParams.enemy.scrapValue == 0 || !enemyDamageParams.showDamagePopup)
		{
			return;
		}
		
		CreateDamagePopup(enemyDamageParams.damage, enemyDamageParams.enemy.transform.position);
	}
	
	void HandleEvent_Enemy_Death(DelegateParams.EnemyDeath enemyDeathParams)
	{
		// Deaths that give zero or negative scrap show nothing.
		if (enemyDeathParams.scrap <= 0)
		{
			return;
		}

		Vector3 position = enemyDeathParams.enemy.transform.position;
		// Final-boss scrap is shown above the beast, with the boss offset, instead of at the boss.
		if (enemyDeathParams.enemy.enemyType == EnemyManager.EnemyType.FinalBoss)
		{
			position = GameManager.instance.activeBeastObject.transform.position + Boss_Scrap_Offset;
		}

		if (enemyDeathParams.scrap < Large_Scrap_Threshold)
		{
			CreateScrapPopup(enemyDeathParams.scrap, position);
		}
		else
		{
			CreateLargeScrapPopup(enemyDeathParams.scrap, position);
		}
	}

	/// <summary>
	/// At end-game cleanup, popups still on screen are removed through the same path as a disabled
	/// message.
	/// </summary>
	void HandleEvent_GameManager_EndGameCleanup()
	{
		DestroyPopups();
	}

	/// <summary>
	/// These two methods only toggle the overlay object; they have no other state.
	/// </summary>
	public void ShowDisabler()
	{
		imageDisabler.SetActive(true);
	}

	public void HideDisabler()
	{
		imageDisabler.SetActive(false);
	}

	
}
