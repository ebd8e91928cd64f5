/*
 * Drives the player's beast in battle: health, scrap, combo and rampage scoring, the power
 * cooldown, mutation-driven bonuses and the walk between waves. Input and game-flow events reach
 * it through static events that are subscribed in OnEnable. The handlers change state through
 * property setters, and most side effects live in those setters. The health setter decides between
 * shield, damage, death and healing, and the cooldown setter updates the power button. Stat
 * getters add the summed values of every active mutation on each read. Coroutines time the
 * invincibility windows, the delayed power effects and the walk out of and into each map.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Subclasses supply InitStats and beastType. They also override hooks such as BeastPower,
/// StartAttack, Die and the animation frame events to shape each beast's power and attack.
/// </summary>
public abstract class Beast : MonoBehaviour {

	#region DELEGATES

	public delegate void ComboEvent(int comboCount);
	/// <summary>
	/// Listeners receive the new total first and the previous total second.
	/// </summary>
	public delegate void ScrapEvent(int newScrap, int oldScrap);
	public delegate void DeathEvent();
	public delegate void HealthEvent(int newHealth, int newMaxHealth);
	public delegate void HealthIncreaseEvent(int healthIncrease);
	/// <summary>
	/// killCount is the number of kills in the rampage that just ended, and scrapBonus is the scrap
	/// it added after the difficulty multiplier.
	/// </summary>
	public delegate void RampageEvent(int killCount, int scrapBonus);
	public delegate void BeastPowerEvent();

	/// <summary>
	/// These delegates are static, so they are shared by every Beast instance and listeners do not
	/// need a reference to the active beast.
	/// </summary>
	public static HealthEvent onHealthChange;
	public static HealthIncreaseEvent onHealthIncrease;
	public static DeathEvent onDeath;
	public static ScrapEvent onScrapChange;
	public static ComboEvent onComboChange;
	public static RampageEvent onRampageEnd;
	public static BeastPowerEvent onBeastPower;

	#endregion

	#region CONSTANTS

	public const float Base_Critical_Power = 2f;
	/// <summary>
	/// With a base chance of zero, crit chance comes only from the strength serum.
	/// </summary>
	public const float Base_Critical_Chance = 0f;

	/// <summary>
	/// Rampage scrap is paid per kill: this base is scaled by the IncreaseRampageScrap mutation
	/// total and then multiplied by the kill count.
	/// </summary>
	private const float Scrap_Per_Rampage_Kill = 250f;
	/// <summary>
	/// Seconds allowed between hits or kills before the rampage ends; ResetRampageTimer stretches
	/// it by mutations.
	/// </summary>
	private const float Rampage_Time_Limit = 0.3f;
	/// <summary>
	/// Rampages shorter than this pay nothing when they end.
	/// </summary>
	private const int Minimum_Rampage_For_Bonus = 5;

	/// <summary>
	/// Each value is mapped to the animator trigger of the same name inside TriggerAnimation.
	/// </summary>
	public enum AnimationTrigger {
		Attack = 1,
		Idle = 2,
		Power = 3,
		Hurt = 4,
		Death = 5,
		PowerIdle = 6,
		PowerAttack = 7
	}

	/// <summary>
	/// Directed powers wait for the next attack click to pick a direction. Uninterruptable powers
	/// block attack clicks and keep power invincibility until the power timeline's end frame event.
	/// </summary>
	public enum PowerType {
		Normal, Directed, Uninterruptable
	}

	#endregion

	#region OVERRIDES

	protected abstract void InitStats();
	public abstract BeastManager.BeastType beastType { get; }

	#endregion

	#region FIELDS

	[Header("Loaders/Animators")]
	public GameObject weaponLoader;
	public Animator mainAnimator;

	[Header("SFX")]
	public AudioClip takeDamageClip;
	public AudioClip missClip;
	public List<AudioClip> hitClips;
	public AudioClip critClip;
	public AudioClip usePowerClip;

	[Header("Weapon")]
	public WeaponManager.BeastWeaponType weaponType;
	public bool flipXOnAttack;				// If the beast weapon is not symmetrical, we need to reverse the aim/flip it on alternating attacks
	/// <summary>
	/// Checked only when flipXOnAttack is false: handedness then swaps the animator controller
	/// instead of mirroring the transform.
	/// </summary>
	public bool isAttackAsymmetrical;
	public AnimatorOverrideController normalAnimator;
	public AnimatorOverrideController asymmetricalAnimator;

	/// <summary>
	/// Set from weaponType in Awake and read by FrameEventCreateWeapon to pick which weapon to
	/// spawn.
	/// </summary>
	private WeaponManager.BeastWeaponType _currentWeaponType;

	private PowerType _powerType;
	private int _health;
	private float _currentPowerCooldown;
	private float _currentPowerDuration;
	private int _scrap;
	private float _powerCooldown;
	private int _comboCount;
	/// <summary>
	/// Counts down in Update using frame time; reaching zero ends the rampage.
	/// </summary>
	private float _rampageTimer;
	/// <summary>
	/// While either invincibility flag is set, lowering health is ignored by the health setter.
	/// </summary>
	protected bool _isInvincibleFromHit;
	protected bool _isInvincibleFromPower;
	/// <summary>
	/// Set when a Directed power has been paid for but not yet fired. While it is set the cooldown
	/// does not tick, and the next attack click fires the power.
	/// </summary>
	protected bool _isWaitingForPowerDirection = false;
	protected bool _isPowerUninterruptable = false;

	private bool _isSerumStrengthActive = false;
	private float _strengthSerumDamage = 0f;
	private float _strengthSerumCrit = 0f;

	private bool _isShielded;
	private GameObject _shieldObject;

	private bool _isWalkingOutOnRight;

	private GameObject _lowHpAuraGizmo;

	private bool _hasRepeatedWave = false;

	private bool _isSouthPaw;
	/// <summary>
	/// Zero means the timed lightning is idle; FixedUpdate reloads it from the
	/// TimedLightningCooldown mutation total after each strike.
	/// </summary>
	private float _timedLightningCountdown;
	private float _shieldDuration;

	private List<Mutation> _activeMutations = new List<Mutation>();

	private IEnumerator _wobbleRoutine;

	private bool _isMissPreventActive;

	#endregion

	#region PROPERTIES

	public bool repeatThisWave { get; set; }

	public MapManager.Spawner currentlyFacingSpawner { get; protected set; }
	/// <summary>
	/// While true, FixedUpdate freezes the power cooldown, timed lightning and shield countdown.
	/// The power duration still ticks.
	/// </summary>
	public bool areBeastTimersStopped { get; private set; }

	public bool isPowerActive { get; protected set; }
	public int bestComboThisRun { get; private set; }
	public int enemiesKilledThisRun { get; private set; }
	public int rampageCount { get; protected set; }

	// Beast stats (with mutations)

	private int _maxHealth = 5;
	/// <summary>
	/// Base values that InitStats is expected to overwrite; the public getters add mutation totals
	/// on top of them.
	/// </summary>
	private float _startingDamage = 100f;
	private float _basePowerCooldown = 20f;
	private float _knockback = 2f;
	private float _hitInvincibilityTime = 0.5f;

	public bool isMissPreventActive { get { return _isMissPreventActive; } set { _isMissPreventActive = value; } }
	public bool isSouthPaw {
		get { return _isSouthPaw; }
		protected set {
			if (flipXOnAttack) {
				gameObject.transform.localScale = value ? new Vector3(-1, 1, 1) : new Vector3(1, 1, 1);
			} else if (isAttackAsymmetrical) {
				mainAnimator.runtimeAnimatorController = value ? asymmetricalAnimator : normalAnimator;
			}
			_isSouthPaw = value;
		}
	}

	public bool hasKeptComboThisWave { get; private set; }
	public bool hasUsedPowerThisWave { get; private set; }
	public int bestComboThisWave { get; private set; }
	public bool hasTakenDamageThisWave { get; private set; }
	public float bonusDamage { get; protected set; }
	public bool isBerserk { get; protected set; }
	public PowerType powerType {
		get { return _powerType; }
		protected set { _powerType = value; }
	}
	public List<Mutation> activeMutations {
		get { return _activeMutations; }
	}

	public int maxHealth {
		// The mutation total is added on every read, so gaining an IncreaseMaxHealth mutation
		// raises the cap without touching the stored base.
		get { return _maxHealth + (int)GetTotalMutationValue(Mutation.BehaviorType.IncreaseMaxHealth); }
		// Only the base is stored. When current health is above the new base, it is lowered
		// through the health setter, so the damage handling there runs on the way down.
		protected set {
			_maxHealth = value;
			if (health > value) {
				health = value;
			}
		}
	}
	public float startingDamage {
		get { return _startingDamage; }
		protected set { _startingDamage = value; }
	}
	public float damage {
		// Floored at 1. For example, starting damage 100 with +20 from mutations, 60 from the
		// serum and 5 bonus gives 185.
		get { return Mathf.Max(1f, _startingDamage + GetTotalMutationValue(Mutation.BehaviorType.IncreaseDamage) + _strengthSerumDamage + bonusDamage); }
	}
	public float basePowerCooldown {
		get { return _basePowerCooldown; }
		protected set { _basePowerCooldown = value; }
	}
	public float powerDuration { get; protected set; }
	public float critChance {
		// A whole-number percentage: the base plus the strength serum's crit while it is active.
		get { return Base_Critical_Chance + _strengthSerumCrit; }
	}
	public float critPower {
		// A multiplier floored at 1; with no mutations a crit deals twice the damage.
		get { return Mathf.Max(1f, Base_Critical_Power + GetTotalMutationValue(Mutation.BehaviorType.IncreaseCritPower)); }
	}
	public float powerCooldown {
		get { return _powerCooldown; }
		protected set { _powerCooldown = value; }
	}
	public float knockback {
		// KnockbackPercent is used as a fraction here. For example, base 2 with a 0.5 total gives
		// 3, and a total of -1 or lower floors the result at 0.
		get { return Mathf.Max(0f, _knockback * (1 + GetTotalMutationValue(Mutation.BehaviorType.KnockbackPercent))); }
		protected set { _knockback = value; }
	}
	public float hitInvincibilityTime {
		// Mutation seconds are added to the base window; HitInvincibilityRoutine reads this value
		// at the moment it starts.
		get { return _hitInvincibilityTime + GetTotalMutationValue(Mutation.BehaviorType.HitInvincibility); }
		protected set { _hitInvincibilityTime = value; }
	}

	private float currentPowerCooldown {
		get { return _currentPowerCooldown; }
		// Every write refreshes the power button. The ready sound and particle fire only on the
		// write that moves the value from above zero to zero or below.
		set {
			if (_currentPowerCooldown > 0f && value <= 0f) {
				AudioManager.instance.PlaySound(AudioManager.instance.beastPowerReady);
				ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.PowerReady, MapManager.MapLoader.High);
			}
			_currentPowerCooldown = value;
			// Clamped at zero, so large reductions from kills or damage can never leave a negative
			// cooldown.
			_currentPowerCooldown = Mathf.Clamp(_currentPowerCooldown, 0f, float.MaxValue);
			// The fraction of cooldown still remaining; for example, 5 s left of a 20 s cooldown
			// sends 0.25 to the button.
			float fillPercent = _currentPowerCooldown / powerCooldown;
			BattleControlsUIManager.instance.UpdateBeastPowerButtonMask(fillPercent, _currentPowerCooldown);
		}
	}
	protected float currentPowerDuration {
		get { return _currentPowerDuration; }
		set {
			_currentPowerDuration = value;
			_currentPowerDuration = Mathf.Clamp(_currentPowerDuration, 0f, float.MaxValue);
			// The button is driven only while a power with a positive duration is running. The
			// fill grows as time passes: 1 s left of 4 s shows 0.75.
			if (isPowerActive && powerDuration > 0) {
				float fillPercent = 1 - (_currentPowerDuration / powerDuration);
				BattleControlsUIManager.instance.UpdateBeastPowerButtonMask(fillPercent, _currentPowerDuration);
			}
		}
	}
	public int health {
		get { return _health; }
		set {
			bool didHealthChange = false;
			// Any decrease counts as damage unless an invincibility flag is set. When invincible,
			// the write is dropped, health stays the same and no event fires.
			if (value < _health && !_isInvincibleFromHit && !_isInvincibleFromPower) { // Taking damage
				if (isShielded) {
					// A shield absorbs the whole hit and returns early, so health, combo and
					// rampage stay untouched and onHealthChange is not raised.
					DetonateShield();
					return;
				} else {
					hasTakenDamageThisWave = true;
					MapManager.instance.ShowDamage();
					MapManager.instance.Shake();
					if (_health > 0) {
						AudioManager.instance.PlaySound(takeDamageClip, 1f, 1f, 0.9f, 1f);
					}
					// The NoComboBreak mutation keeps the combo through damage, but the rampage
					// below ends regardless.
					if (GetTotalMutationValue(Mutation.BehaviorType.NoComboBreak) == 0f) {
						comboCount = 0;
						hasKeptComboThisWave = false;
					}
					EndRampage();
					if (value > 0) { // Take damage
						// Landing on exactly 1 HP triggers the low-HP shield and aura mutations.
						if (value == 1) {
							// Low HP stuff
							if (GetTotalMutationValue(Mutation.BehaviorType.LowHpShield) > 0f) {
								ActivateShield(GetTotalMutationValue(Mutation.BehaviorType.LowHpShieldDuration));
							}
							if (HasMutationWithBehavior(Mutation.BehaviorType.LowHpDamage)) {
								CreateLowHpAura();
							}
						}

						ShowBeastTakingDamage();

						float damageUpFromDamage = GetTotalMutationValue(Mutation.BehaviorType.DamageUpFromDamage);
						if (damageUpFromDamage > 0f) {
							bonusDamage += damageUpFromDamage;
							ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.DamageUp, MapManager.MapLoader.High);
						}
						float cooldownFromDamage = GetTotalMutationValue(Mutation.BehaviorType.CooldownFromDamage);
						if (cooldownFromDamage > 0f) {
							// CooldownFromDamage is a fraction of the full cooldown; 0.25 of a 20
							// s cooldown removes 5 s.
							currentPowerCooldown -= powerCooldown * cooldownFromDamage;
							ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.CooldownUp, MapManager.MapLoader.High);
						}

						if (GetTotalMutationValue(Mutation.BehaviorType.Thorns) > 0f) {
							SpawnThornsAroundBeast();
						}
					} else if (_health > 0 && value <= 0) { // Die
						Die();
					}
					_health = value;
					didHealthChange = true;
				}
			} else if (value > _health) { // Give health
				if (value > 1) {
					// Healing above 1 HP removes the low-HP aura.
					ObjectPool.Recycle(_lowHpAuraGizmo);
				}
				if (_health > 0 && onHealthIncrease != null) { // Do not trigger onHealthIncrease if we are using this to set the beast's health at initiation/warp
					// The raw requested increase is reported before clamping; for example, healing
					// 4 of 5 by 3 reports 3 even though health then stops at 5.
					onHealthIncrease(value - health);
				}
				_health = value;
				didHealthChange = true;
			}
			// Security clamping ensuring health is within bounds
			_health = Mathf.Clamp(_health, 0, maxHealth);

			// Invoke any outside events
			if (didHealthChange && onHealthChange != null) {
				onHealthChange(health, maxHealth);
			}
		}
	}
	public int scrap {
		get { return _scrap; }
		protected set {
			int oldScrap = _scrap;
			_scrap = value;
			if (onScrapChange != null) {
				onScrapChange(value, oldScrap);
			}
		}
	}
	public int comboCount {
		get { return _comboCount; }
		private set {
			// The change event and bouncer check run only when the value actually differs; the
			// best-combo records below update on every write.
			if (_comboCount != value) {
				if (onComboChange != null) {
					onComboChange(value);
				}
				// Float modulo by the summed OrbiterBouncerCombo value. With a total of 10, combos
				// 10, 20, 30 each spawn two bouncers. With a total of 0 the modulo is NaN, so
				// nothing spawns.
				if (value != 0 && value % GetTotalMutationValue(Mutation.BehaviorType.OrbiterBouncerCombo) == 0) {
					SpawnBouncyBombs(2);
				}
			}
			_comboCount = value;
			// Update bests
			if (value > bestComboThisRun) {
				bestComboThisRun = value;
			}
			if (value > bestComboThisWave) {
				bestComboThisWave = value;
			}
		}
	}
	public bool isAlive {
		get { return _health > 0; }
	}
	public bool isSerumStrengthActive {
		get { return _isSerumStrengthActive; }
		set {
			// Both bonuses are stored as fixed values when the flag changes: +60 damage and +20
			// crit chance while active, and 0 for both once cleared.
			_isSerumStrengthActive = value;
			_strengthSerumDamage = value ? 60f : 0f;
			_strengthSerumCrit = value ? 20f : 0f;
		}
	}
	public AudioClip GetRandomHitClip() {
		// Picks from hitClips each call, so successive hits can vary.
		return EpicRandom.GetRandomElementOfList<AudioClip>(hitClips);
	}
	public AudioClip GetCritClip() {
		return critClip;
	}
	public bool isShielded {
		get { return _isShielded; }
		set { _isShielded = value; }
	}
	public BeastData beastData {
		// Looked up by beastType on every read.
		get { return BeastDataManager.instance.GetBeastDataByType(beastType); }
	}
	#endregion

	#region MONOBEHAVIOR

	protected virtual void Awake() {
		// Runs before any weapon can be created, so FrameEventCreateWeapon has a weapon type from
		// the start.
		SetWeapon(weaponType);
	}

	protected virtual void OnEnable() {
		// Each subscription is removed in OnDisable. The events are static, so any handler left
		// subscribed would keep running for a disabled or destroyed beast.
		BattleControlsUIManager.onAttackClick += HandleClick_BattleControls_Attack;
		BattleControlsUIManager.onBeastPowerClick += HandleClick_BattleControls_BeastPower;
		SettingsUIManager.onClickGiveUp += HandleClick_Settings_Quit;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
		Enemy.onDeath += HandleEvent_Enemy_Death;
		Mutation.onMutationSelect += HandleEvent_MutationSelect;
		GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
		WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
		WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
		WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
	}

	protected virtual void OnDisable() {
		BattleControlsUIManager.onAttackClick -= HandleClick_BattleControls_Attack;
		BattleControlsUIManager.onBeastPowerClick -= HandleClick_BattleControls_BeastPower;
		SettingsUIManager.onClickGiveUp -= HandleClick_Settings_Quit;
		LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;
		Enemy.onDeath -= HandleEvent_Enemy_Death;
		Mutation.onMutationSelect -= HandleEvent_MutationSelect;
		GameManager.onEndGameCleanup -= HandleEvent_GameManager_EndGameCleanup;
		WaveManager.onWaveStart -= HandleEvent_WaveManager_WaveStart;
		WaveManager.onLastEnemyKilled -= HandleEvent_WaveManager_LastEnemyKilled;
		WaveManager.onTutorialProgressChange -= HandleEvent_WaveManager_TutorialProgressChange;
	}

	protected virtual void Update() {
		if (_rampageTimer > 0) {
			// Uses frame time, while the power timers below use the fixed step.
			_rampageTimer -= Time.deltaTime;
			if (_rampageTimer <= 0) {
				EndRampage();
			}
		}
	}

	protected virtual void FixedUpdate() {
		// The power duration is not gated by areBeastTimersStopped, so a running power still ends
		// while the other timers are frozen.
		if (isPowerActive && currentPowerDuration > 0f) {
			currentPowerDuration -= Time.fixedDeltaTime;
		}
		if (!areBeastTimersStopped) {
			// The cooldown ticks only while no power is running or waiting for its direction.
			if (!_isWaitingForPowerDirection && !isPowerActive && currentPowerCooldown > 0f) {
				currentPowerCooldown -= Time.fixedDeltaTime;
			}
			if (_timedLightningCountdown > 0f) {
				_timedLightningCountdown -= Time.fixedDeltaTime;
				if (_timedLightningCountdown <= 0f) {
					// Each timed strike drops two bolts, then the timer reloads. If the mutation
					// total is 0, the timer stays at zero and timed lightning stops.
					SpawnRandomLightning(2);
					_timedLightningCountdown = GetTotalMutationValue(Mutation.BehaviorType.TimedLightningCooldown);
				}
			}
			if (isShielded) {
				_shieldDuration -= Time.fixedDeltaTime;
				if (_shieldDuration <= 0) {
					DestroyShield();
				}
			}
		}
	}

	#endregion

	#region MUTATIONS

	/// <summary>
	/// The mutation is added before its behaviors are handled, so GetTotalMutationValue inside the
	/// switch already includes it. Behaviors not listed here need no immediate action, because the
	/// getters read them live.
	/// </summary>
	public void AddMutation(Mutation newMutation) {
		_activeMutations.Add(newMutation);
		// Do logic for mutations that need it (eg. increase max health also refreshes the health bars)
		foreach (Mutation.BehaviorType behavior in newMutation.behaviors) {
			switch (behavior) {
				case Mutation.BehaviorType.IncreaseMaxHealth:
					// maxHealth is derived on read, so only listeners need telling about the new
					// cap.
					if (onHealthChange != null) {
						onHealthChange(health, maxHealth);
					}
					break;
				case Mutation.BehaviorType.IncreaseCurrentHealth:
					// Goes through the health setter, so healing raises onHealthIncrease and is
					// clamped to the cap.
					health += (int)newMutation.GetBehaviorValue(Mutation.BehaviorType.IncreaseCurrentHealth);
					break;
				case Mutation.BehaviorType.IncreaseHealthToMax:
					health = maxHealth;
					break;
				case Mutation.BehaviorType.TimedLightningCooldown:
					// Starts the countdown from this mutation's own value; later reloads in
					// FixedUpdate use the summed total.
					_timedLightningCountdown = newMutation.GetBehaviorValue(Mutation.BehaviorType.TimedLightningCooldown);
					break;
				case Mutation.BehaviorType.MoreHealthBots:
					WaveManager.instance.healthBotsLeftThisWave += 1;
					WaveManager.instance.SetNumSpawnsTilHealthBot();
					break;
				case Mutation.BehaviorType.LowHpShield:
					// Applies low-HP effects at once if the beast is already on 1 HP, since the
					// health setter only triggers them when health drops.
					if (health == 1) {
						ActivateShield(GetTotalMutationValue(Mutation.BehaviorType.LowHpShieldDuration));
					}
					break;
				case Mutation.BehaviorType.LowHpDamage:
					if (health == 1) {
						CreateLowHpAura();
					}
					break;
			}
		}
	}

	/// <summary>
	/// Adds each active mutation's value for the behavior, so duplicate mutations stack. The result
	/// is 0 with no mutations.
	/// </summary>
	public float GetTotalMutationValue(Mutation.BehaviorType behavior) {
		float behaviorValue = 0f;
		for (int i = 0; i < _activeMutations.Count; i++) {
			behaviorValue += _activeMutations[i].GetBehaviorValue(behavior);
		}
		return behaviorValue;
	}

	public bool HasMutationWithBehavior(Mutation.BehaviorType behavior) {
		return _activeMutations.Any(mutation => mutation.HasBehavior(behavior));
	}

	private void GrantStartingMutations() {
		// Grants mutations by id from the EpicDebug list when one is set.
		if (EpicDebug.Starting_Mutations != null) {
			for (int i = 0; i < EpicDebug.Starting_Mutations.Count; i++) {
				Mutation mutationToGrant = MutationManager.instance.GetMutationById(EpicDebug.Starting_Mutations[i]);
				AddMutation(mutationToGrant);
			}
		}
	}


	#endregion

	#region GIZMOS

	/// <summary>
	/// Each bolt picks its own random lane and lands 5 to 9 units from the beast at a random lane
	/// offset.
	/// </summary>
	public void SpawnRandomLightning(int lightningCount) {
		for (int i = 0; i < lightningCount; i++) {
			MapManager.Spawner targetSpawner = MapManager.instance.GetRandomLaneSpawner();
			GameObject newLightning = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Lightning);
			
			Vector2 localPos = MapManager.instance.GetSpawnLocalPosition(targetSpawner);
			MapManager.instance.ParentObjectToLoader(newLightning, MapManager.MapLoader.Low, localPos, Quaternion.identity);
			newLightning.PlaceAtDistanceFromBeast(EpicRandom.Range(5f, 9f), MapManager.instance.GetRandomLaneOffset(targetSpawner));
		}
	}

	/// <summary>
	/// The first mine takes a random lane and each later mine moves to the next lane. Every mine
	/// sits 8 units out, and the created objects are returned to the caller.
	/// </summary>
	public List<GameObject> SpawnRandomMines(int mineCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.Low) {
		List<GameObject> mines = new List<GameObject>();
		MapManager.Spawner thisSpawner = MapManager.instance.GetRandomLaneSpawner();
		for (int i = 0; i < mineCount; i++) {
			GameObject newMine = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Mine);
			mines.Add(newMine);
			Vector2 localPos = MapManager.instance.GetSpawnLocalPosition(thisSpawner);

			MapManager.instance.ParentObjectToLoader(newMine, mapLoader, localPos, Quaternion.identity);
			newMine.PlaceAtDistanceFromBeast(8f, MapManager.instance.GetRandomLaneOffset(thisSpawner));

			thisSpawner = MapManager.instance.GetNextLaneSpawner(thisSpawner); // Ensure the next mine is in a different lane
		}
		return mines;
	}

	public List<GameObject> SpawnRandomScuttlebugs(int bugCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.Low) {
		List<GameObject> bugs = new List<GameObject>();
		MapManager.Spawner thisSpawner = MapManager.instance.GetRandomLaneSpawner();
		for (int i = 0; i < bugCount; i++) {
			GameObject newScuttlebug = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Scuttlebug);
			bugs.Add(newScuttlebug);
			Vector2 localPos = MapManager.instance.GetSpawnLocalPosition(thisSpawner);

			MapManager.instance.ParentObjectToLoader(newScuttlebug, mapLoader, localPos, Quaternion.identity);
			// Bugs start close, 2.5 units out, and face away from the beast. Init receives the
			// summed scuttlebug damage and the spawn position.
			newScuttlebug.PlaceAtDistanceFromBeast(2.5f, Vector2.zero);
			newScuttlebug.FaceAwayFromBeast();
			GizmoScuttlebug scuttlebugScript = newScuttlebug.GetComponent<GizmoScuttlebug>();
			scuttlebugScript.Init(GetTotalMutationValue(Mutation.BehaviorType.SpecialScuttlebugDamage), localPos);
			thisSpawner = MapManager.instance.GetNextLaneSpawner(thisSpawner); // Ensure the next bug is in a different lane
		}
		return bugs;
	}

	public List<GameObject> SpawnRandomBombOrbiters(int orbiterCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.High) {
		List<GameObject> orbiters = new List<GameObject>();
		// Orbiters are spread by 90 degrees each: 0, 90, 180, 270 for four.
		int angle = 0;
		Vector3 spawnerPos = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
		for (int i = 0; i < orbiterCount; i++) {
			GameObject newBombOrbiter = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterBomb);
			orbiters.Add(newBombOrbiter);
			MapManager.instance.ParentObjectToLoader(newBombOrbiter, mapLoader, spawnerPos, Quaternion.identity);
			newBombOrbiter.PlaceAtAngleAroundBeast(angle);
			angle += 90;
		}
		return orbiters;
	}

	public List<GameObject> SpawnBouncyBombs(int bombCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.High) {
		List<GameObject> bombs = new List<GameObject>();
		for (int i = 0; i < bombCount; i++) {
			GameObject newBombOrbiter = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.OrbiterBouncer);
			bombs.Add(newBombOrbiter);
			// Each bouncer is parented at the local position it was created with.
			MapManager.instance.ParentObjectToLoader(newBombOrbiter, mapLoader, newBombOrbiter.transform.localPosition, Quaternion.identity);
		}
		return bombs;
	}

	public void SpawnThornsAroundBeast() {
		// Four thorns start from the upper-left lane and step through the next lanes, each 3.5
		// units out and turned to face the beast.
		MapManager.Spawner targetSpawner = MapManager.Spawner.UpperLeft;
		for (int i = 0; i < 4; i++) { // Spawn one in each direction
			GameObject newThorns = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Thorns);
			newThorns.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(targetSpawner);
			newThorns.PlaceAtDistanceFromBeast(3.5f, Vector2.zero);
			MapManager.instance.ParentObjectToLoader(newThorns, MapManager.MapLoader.Low, newThorns.transform.localPosition, Quaternion.identity, true);
			newThorns.FaceBeast();

			targetSpawner = MapManager.instance.GetNextLaneSpawner(targetSpawner);
		}
	}

	public List<GameObject> SpawnRandomWeaknessPools(int poolCount, MapManager.MapLoader mapLoader = MapManager.MapLoader.Lowest) {
		List<GameObject> pools = new List<GameObject>();
		MapManager.Spawner thisSpawner = MapManager.instance.GetRandomLaneSpawner();
		for (int i = 0; i < poolCount; i++) {
			GameObject newPool = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.WeaknessPool);
			pools.Add(newPool);
			Vector2 localPos = MapManager.instance.GetSpawnLocalPosition(thisSpawner);
			MapManager.instance.ParentObjectToLoader(newPool, mapLoader, localPos, Quaternion.identity);
			// Pools go 7 units out, one per lane in turn starting from a random lane.
			newPool.PlaceAtDistanceFromBeast(7f, Vector2.zero);
			thisSpawner = MapManager.instance.GetNextLaneSpawner(thisSpawner); // Ensure the next pool is in a different lane
		}
		return pools;
	}

	public void CreateLowHpAura() {
		_lowHpAuraGizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.AuraLowHpDamage);
		MapManager.instance.ParentObjectToLoaderAtBeast(_lowHpAuraGizmo, MapManager.MapLoader.Low);
		// Reparented under the active beast while keeping its world position, so the aura follows
		// the beast.
		_lowHpAuraGizmo.transform.SetParent(GameManager.instance.activeBeastObject.transform, true);
	}

	public void SpawnMaxHpBlast(Vector2 spawnLocation) {
		GameObject maxHpBlast = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.MaxHpBlast);
		MapManager.instance.ParentObjectToLoader(maxHpBlast, MapManager.MapLoader.Gizmo, spawnLocation, Quaternion.identity, false);
		GizmoMaxHpBlast blastScript = maxHpBlast.GetComponent<GizmoMaxHpBlast>();
		// Damage is the summed MaxHpBlastDamage total at the moment of spawning.
		blastScript.Init(GetTotalMutationValue(Mutation.BehaviorType.MaxHpBlastDamage));
	}

	public void SpawnNovaBomb(Vector2 enemyPosition) {
		GameObject novaBomb = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.NovaBomb);
		MapManager.instance.ParentObjectToLoader(novaBomb, MapManager.MapLoader.Gizmo, enemyPosition, Quaternion.identity, false);
		// Parented at the enemy's position, then moved to 6 units from the beast.
		novaBomb.PlaceAtDistanceFromBeast(6f, Vector2.zero);
	}

	#endregion

	#region COMBAT AND DAMAGE

	protected virtual void AttackMiss() {
		// The miss-prevent flag keeps combo and rampage alive, but the miss sound plays either
		// way.
		if (!isMissPreventActive) {
			comboCount = 0;
			hasKeptComboThisWave = false;
			EndRampage();
		}
		AudioManager.instance.PlaySound(missClip, 1f, 1f, 0.9f, 1.3f);
	}

	private void AttemptBeastPower() {
		// Does nothing until the cooldown has fully run out.
		if (currentPowerCooldown <= 0) {
			if (WaveManager.instance.isTutorialWave) {
				powerCooldown = basePowerCooldown; // Hack to ensure the beast can always use its power in the tutorial wave
				PopupUIManager.instance.DestroyPopups();
			}
			if (powerType == PowerType.Directed) {
				// Directed powers cost 1 attack
				currentPowerCooldown = powerCooldown;
				_isWaitingForPowerDirection = true;
			} else {
				if (powerType == PowerType.Uninterruptable) {
					_isPowerUninterruptable = true;
				}
				// Non-directed powers do not cost an attack to activate
				BeastPower();
			}
		}
	}

	protected virtual void BeastPower() {
		// Starting the cooldown and the duration together means FixedUpdate ticks the duration
		// while the cooldown holds until isPowerActive clears.
		currentPowerCooldown = powerCooldown;
		currentPowerDuration = powerDuration;
		hasUsedPowerThisWave = true;
		// A power keeps an ongoing rampage alive like a hit does.
		ResetRampageTimer();
		TriggerAnimation(AnimationTrigger.Power);
		AudioManager.instance.PlaySound(usePowerClip);
		StartCoroutine(BeastPowerInvincibilityRoutine());
		StartCoroutine(DoDelayedBeastPowerActions());
		if (WaveManager.instance.isTutorialWave) {
			// In the tutorial wave the timers freeze after a power, until tutorial progress or
			// wave start restarts them.
			areBeastTimersStopped = true;
		}
		if (onBeastPower != null) {
			onBeastPower();
		}
	}

	public void CompleteAttack(bool didWeaponHit) {
		if (didWeaponHit) {
			// A hit extends the rampage window; a miss goes to AttackMiss, which may end it.
			ResetRampageTimer();
		} else {
			AttackMiss();
		}
	}

	private void ResetRampageTimer() {
		// For example, an IncreaseRampageTimer total of 0.5 gives 0.3 × 1.5 = 0.45 s.
		_rampageTimer = (Rampage_Time_Limit * (1f + GetTotalMutationValue(Mutation.BehaviorType.IncreaseRampageTimer)));
	}

	public void DoVictoryActions() {
		// Deactivate the Beast
		areBeastTimersStopped = true;
		comboCount = 0;
		StartCoroutine(RotateDownRoutine(0.3f));
	}

	public void DoLastEnemyKilledActions() {
		StartCoroutine(LastEnemyKilledRoutine());
	}

	public void DoWaveInitActions() {
		StartCoroutine(WaveInitRoutine());
	}

	protected void EndRampage() {
		// The count is cleared before the threshold check, so short rampages are dropped without
		// any event.
		int rampageCountDisplay = rampageCount;
		rampageCount = 0;
		if (rampageCountDisplay < Minimum_Rampage_For_Bonus) { // Cannot activate rampages with less than 5 kills
			return;
		}
		// For example, 6 kills with a 0.2 rampage-scrap total give floor(250 × 1.2) = 300 per
		// kill, which is 1800, and a difficulty multiplier of 1.5 then gives 2700.
		int rampageScrap = Mathf.FloorToInt(Scrap_Per_Rampage_Kill * (1 + GetTotalMutationValue(Mutation.BehaviorType.IncreaseRampageScrap)));
		int totalScrap = rampageScrap * rampageCountDisplay;
		totalScrap = Mathf.RoundToInt(totalScrap * DifficultyHelper.GetScrapMultiplier());
		scrap += totalScrap;
		if (onRampageEnd != null) {
			onRampageEnd(rampageCountDisplay, totalScrap);
		}
	}

	/// <summary>
	/// Called from the power animation's last frame. For Uninterruptable powers it lifts the
	/// invincibility and input block that BeastPowerInvincibilityRoutine and AttemptBeastPower left
	/// on.
	/// </summary>
	public virtual void FrameEventPowerEndOfTimeline() {
		TriggerAnimation(AnimationTrigger.Idle);
		if (powerType == PowerType.Uninterruptable) {
			_isInvincibleFromPower = false;
			_isPowerUninterruptable = false;
		}
	}

	public virtual void FrameEventPowerAttackEndOfTimeLine() {
		TriggerAnimation(AnimationTrigger.Idle);
	}

	public virtual void FrameEventCreateWeapon() {
		GameObject newWeapon = WeaponManager.instance.CreateBeastWeapon(_currentWeaponType);
		// The weapon spawns at the weapon loader's world position, converted into the weapon
		// layer's local space, with the beast's rotation.
		Vector3 localLocation = EpicUtils.ConvertWorldPositionToLocal(weaponLoader.transform.position, MapManager.instance.loaderWeapon.transform);
		MapManager.instance.ParentObjectToLoader(newWeapon, MapManager.MapLoader.Weapon, localLocation, transform.localRotation);
		Animator weaponAnimator = newWeapon.GetComponent<Animator>();
		if (weaponAnimator != null) {
			weaponAnimator.SetTrigger("Fire");
		}
		// A weapon without an Animator is still spawned, but only an Animator gets the Fire
		// trigger.
		newWeapon.GetComponent<BeastWeapon>().CustomSpawnLogic();
	}

	public virtual void FrameEventPower1() { }
	public virtual void FrameEventPower2() { }

	protected void SetWeapon(WeaponManager.BeastWeaponType newWeaponType) {
		_currentWeaponType = newWeaponType;
	}

	protected virtual void StartAttack() {
		if (flipXOnAttack || isAttackAsymmetrical) {
			// Flips handedness on every attack so asymmetric weapons alternate sides.
			isSouthPaw = !isSouthPaw;
		}
		TriggerAnimation(AnimationTrigger.Attack);
	}

	private void ActivateShield(float duration) {
		if (isShielded) {
			// A second shield does not stack; it only extends the remaining time when the new
			// duration is longer.
			if (duration > _shieldDuration) {
				_shieldDuration = duration;
			}
		} else {
			isShielded = true;
			_shieldObject = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.Shield);
			MapManager.instance.ParentObjectToLoaderAtBeast(_shieldObject, MapManager.MapLoader.High);
			// Parented to the beast with its world position kept, so it moves with the beast.
			_shieldObject.transform.SetParent(gameObject.transform, true);
			_shieldDuration = duration;
			AudioManager.instance.PlaySound(AudioManager.instance.shieldClip);
		}
	}

	/// <summary>
	/// Used when a shield absorbs a hit. It clears the flag, plays the shield's attack animation
	/// and spawns a burst at the beast.
	/// </summary>
	private void DetonateShield() {
		if (isShielded) {
			isShielded = false;
			_shieldObject.GetComponent<Animator>().SetTrigger("Attack");
			GameObject shieldBurst = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.ShieldBurst);
			MapManager.instance.ParentObjectToLoaderAtBeast(shieldBurst, MapManager.MapLoader.Gizmo);
		}
	}

	/// <summary>
	/// Used when the shield times out or the game is quit; the shield object goes back to the pool.
	/// </summary>
	private void DestroyShield() {
		if (isShielded) {
			isShielded = false;
			ObjectPool.Recycle(_shieldObject);
		}
	}

	#endregion

	#region BEAST ANIMATIONS

	public virtual void TriggerAnimation(AnimationTrigger trigger) {
		if (mainAnimator == null) {
			return;
		}
		// All triggers are cleared first so a trigger set earlier but not yet consumed cannot fire
		// after the new one.
		mainAnimator.ResetTrigger("Attack");
		mainAnimator.ResetTrigger("Idle");
		mainAnimator.ResetTrigger("Power");
		mainAnimator.ResetTrigger("Hurt");
		mainAnimator.ResetTrigger("Death");
		mainAnimator.ResetTrigger("PowerIdle");
		mainAnimator.ResetTrigger("PowerAttack");

		switch (trigger) {
			case AnimationTrigger.Attack:
				mainAnimator.SetTrigger("Attack");
				break;
			case AnimationTrigger.Idle:
				mainAnimator.SetTrigger("Idle");
				break;
			case AnimationTrigger.Power:
				mainAnimator.SetTrigger("Power");
				break;
			case AnimationTrigger.Hurt:
				mainAnimator.SetTrigger("Hurt");
				break;
			case AnimationTrigger.Death:
				mainAnimator.SetTrigger("Death");
				break;
			case AnimationTrigger.PowerIdle:
				mainAnimator.SetTrigger("PowerIdle");
				break;
			case AnimationTrigger.PowerAttack:
				mainAnimator.SetTrigger("PowerAttack");
				break;
		}
	}

	#endregion

	#region DIRECTION

	protected void ChangeDirection(Constants.BeastDirection direction) {
		// Each direction maps to a spawner and a Z rotation: ±135° for the upper corners, ±45° for
		// the lower ones and 0° for Down. Values not in the switch fall back to Central with the
		// rotation unchanged.
		MapManager.Spawner newSpawner = MapManager.Spawner.Central;
		switch (direction) {
			case Constants.BeastDirection.UpperLeft:
				newSpawner = MapManager.Spawner.UpperLeft;
				transform.eulerAngles = new Vector3(0, 0, -135);
				break;
			case Constants.BeastDirection.UpperRight:
				newSpawner = MapManager.Spawner.UpperRight;
				transform.eulerAngles = new Vector3(0, 0, 135);
				break;
			case Constants.BeastDirection.LowerLeft:
				newSpawner = MapManager.Spawner.LowerLeft;
				transform.eulerAngles = new Vector3(0, 0, -45);
				break;
			case Constants.BeastDirection.LowerRight:
				newSpawner = MapManager.Spawner.LowerRight;
				transform.eulerAngles = new Vector3(0, 0, 45);
				break;
			case Constants.BeastDirection.Down:
				newSpawner = MapManager.Spawner.Central;
				transform.eulerAngles = new Vector3(0, 0, 0);
				break;
		}
		// Handedness is re-rolled only on turning to a new spawner, so repeated attacks in one
		// lane keep alternating through StartAttack.
		if (currentlyFacingSpawner != newSpawner) { // Pick a new handedness when the beast turns to a different spawner
			if (flipXOnAttack || isAttackAsymmetrical) {
				isSouthPaw = (EpicRandom.Range(0, 1) == 1);
			}
		}
		currentlyFacingSpawner = newSpawner;
	}

	protected void ResetDirection() {
		transform.eulerAngles = new Vector3(0, 0, 0);
	}

	#endregion

	#region HANDLERS

	private void HandleClick_BattleControls_BeastPower() {
		AttemptBeastPower();
	}

	private void HandleClick_BattleControls_Attack(Constants.BeastDirection direction) {
		// While an Uninterruptable power runs, attack clicks are ignored, including the direction
		// change.
		if (_isPowerUninterruptable) {
			return;
		}
		// The beast turns before acting, so a pending directed power fires in the clicked
		// direction.
		ChangeDirection(direction);
		if (_isWaitingForPowerDirection) {
			BeastPower();
			_isWaitingForPowerDirection = false;
		} else if (!isBerserk) {
			StartAttack();
		}
	}

	private void HandleEvent_Enemy_Death(DelegateParams.EnemyDeath deathParams) {
		// Kills that give no scrap are ignored entirely.
		if (deathParams.scrap > 0) {
			// Kills that give scrap
			if (deathParams.enemy.enemyType != EnemyManager.EnemyType.Scientist) { // Scientist Button Rule: No combo for kill, no rampage for kill
				comboCount++;
				ResetRampageTimer();
				rampageCount++;
			}
			enemiesKilledThisRun++;
			// Scientist kills still pay scrap and count toward the kill total.
			scrap += deathParams.scrap;

			// Cooldown increase on kill
			float cooldownOnKill = GetTotalMutationValue(Mutation.BehaviorType.CooldownOnKills);
			if (cooldownOnKill > 0f) {
				// CooldownOnKills is a whole percentage; a total of 10 on a 20 s cooldown removes
				// 2 s per kill.
				currentPowerCooldown -= powerCooldown * (cooldownOnKill/100);
			}
		}
	}

	private void HandleEvent_MutationSelect(Mutation mutation) {
		AddMutation(mutation);
	}

	private void HandleLoad_NewGame() {
		// Stats must be set first, because the lines below read maxHealth and basePowerCooldown.
		InitStats();
		mainAnimator.Play("Idle");

		// When health is 0 beforehand, this goes through the healing path without raising
		// onHealthIncrease.
		health = maxHealth;
		powerCooldown = basePowerCooldown;
		currentPowerCooldown = powerCooldown;
		// Timers stay frozen until the first wave starts.
		areBeastTimersStopped = true;
		isPowerActive = false;
		scrap = 0;
		bestComboThisRun = 0;
		enemiesKilledThisRun = 0;
		_isWaitingForPowerDirection = false;
		_timedLightningCountdown = 0f;
		_shieldDuration = 0;
		isShielded = false;
		GrantStartingMutations();

		ResetDirection();
		ResetForNextWave();
	}

	protected virtual void HandleEvent_GameManager_EndGameCleanup() {
		// Mutations are cleared before the beast object is destroyed.
		_activeMutations.Clear();
		Destroy(this.gameObject);
	}

	private void HandleEvent_WaveManager_WaveStart(int wave) {
		areBeastTimersStopped = false;
		// The WaveStartShield mutation grants a shield of the summed duration at the start of each
		// wave.
		if (GetTotalMutationValue(Mutation.BehaviorType.WaveStartShield) > 0f) {
			ActivateShield(GetTotalMutationValue(Mutation.BehaviorType.WaveStartShieldDuration));
		}
		ResetForNextWave();
	}

	private void HandleEvent_WaveManager_LastEnemyKilled() {
		// The strength serum lasts only until the wave's last enemy dies.
		isSerumStrengthActive = false;
	}

	protected void ResetForNextWave() {
		comboCount = 0;
		// Starts each wave as true; any combo break sets it false.
		hasKeptComboThisWave = true;
		hasTakenDamageThisWave = false;
		hasUsedPowerThisWave = false;
		bestComboThisWave = 0;
	}

	private void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies) {
		// At the fourth tutorial kill, the cooldown becomes 0.75 s and timers restart so the
		// player can soon use the power.
		if (deadEnemies == 4) {
			powerCooldown = 0.75f;
			currentPowerCooldown = powerCooldown;
			areBeastTimersStopped = false;
		}
	}

	private void HandleClick_Settings_Quit() {
		// Reset invincibility states for next game
		_isInvincibleFromHit = false;
		_isInvincibleFromPower = false;
		DestroyShield();
		health = 0;
	}

	#endregion

	#region PROTECTED HELPERS

	public virtual void ApplyDamage(int damageTaken) {
		// Routed through the health setter, so shields, invincibility and death all apply.
		health -= damageTaken;
	}

	protected virtual void ShowBeastTakingDamage() {
		// Invincibility starts with the hurt animation and lasts hitInvincibilityTime.
		StartCoroutine(HitInvincibilityRoutine());
		TriggerAnimation(AnimationTrigger.Hurt);
	}

	protected virtual void Die() {
		// Stops cooldown, lightning and shield timers before death listeners run.
		areBeastTimersStopped = true;
		TriggerAnimation(AnimationTrigger.Death);
		if (onDeath != null) {
			onDeath();
		}
	}

	#endregion

	#region ROUTINES

	private IEnumerator BeastPowerInvincibilityRoutine() {
		_isInvincibleFromPower = true;
		// Uninterruptable powers stay invincible until FrameEventPowerEndOfTimeline clears the
		// flag.
		if (powerType == PowerType.Uninterruptable) { // Invincibility is removed at the end of the power timeline
			yield break;
		}
		// Other powers give one second of invincibility in scaled game time.
		yield return new WaitForSeconds(1f);
		_isInvincibleFromPower = false;
	}

	private IEnumerator DoDelayedBeastPowerActions() {
		// Mutation spawns wait one second after the power starts; summed counts are truncated to
		// whole numbers.
		yield return new WaitForSeconds(1f);
		int orbiterCount = (int)GetTotalMutationValue(Mutation.BehaviorType.OrbiterBombCount);
		if (orbiterCount > 0) {
			SpawnRandomBombOrbiters(orbiterCount);
		}
		int mineCount = (int)GetTotalMutationValue(Mutation.BehaviorType.SpecialMinesCount);
		if (mineCount > 0) {
			SpawnRandomMines(mineCount, MapManager.MapLoader.Low);
		}
		int lightningCount = (int)GetTotalMutationValue(Mutation.BehaviorType.SpecialLightningCount);
		if (lightningCount > 0) {
			SpawnRandomLightning(lightningCount);
		}
		int bugCount = (int)GetTotalMutationValue(Mutation.BehaviorType.SpecialScuttleBugCount);
		if (bugCount > 0) {
			SpawnRandomScuttlebugs(bugCount, MapManager.MapLoader.Low);
		}
	}

	protected IEnumerator HitInvincibilityRoutine() {
		_isInvincibleFromHit = true;
		yield return new WaitForSeconds(hitInvincibilityTime);
		_isInvincibleFromHit = false;
	}

	private IEnumerator LastEnemyKilledRoutine() {
		// Give a bit of time for the destroying enemy to explode, so it doesn't just instantly disappear (increases 'clearing' feeling)
		yield return new EpicUtils.WaitForRealSeconds(1f);

		// Not really the end of the wave yet though
		areBeastTimersStopped = true;
		comboCount = 0;

		// This mutation lets the beast repeat the current wave once per run
		if (!_hasRepeatedWave && GetTotalMutationValue(Mutation.BehaviorType.RepeatWave) > 0f) {
			_hasRepeatedWave = true;
			repeatThisWave = true;
		}

		// Walk out through a door if the map changes
		if (WaveManager.instance.currentArea.mapId != WaveManager.instance.nextArea.mapId && !repeatThisWave) {
			// Walk to the right or left corner
			_isWalkingOutOnRight = EpicRandom.Range(0, 1) == 1; // True for walking to the right hand side door, false for walking to the left
			Vector3 cornerPosition;
			if (_isWalkingOutOnRight) {
				cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.UpperRight);
				ChangeDirection(Constants.BeastDirection.UpperRight);
				_wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperRight);
			} else {
				cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.UpperLeft);
				ChangeDirection(Constants.BeastDirection.UpperLeft);
				_wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperLeft);
			}
			if (_wobbleRoutine != null) {
				StartCoroutine(_wobbleRoutine);
			}
			// Walk into the corner for a showy transition
			float speed = 5f;
			// MoveTowards lands exactly on the target, so the loop ends. Speed starts at 5 and
			// grows by 10 units per second each second.
			while (transform.localPosition != cornerPosition) {
				Vector2 beastPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
				Vector3 newBeastPosition2D = Vector2.MoveTowards(beastPosition, cornerPosition, Time.deltaTime * speed);
				transform.localPosition = new Vector3(newBeastPosition2D.x, newBeastPosition2D.y, transform.localPosition.z);
				speed += 10f * Time.deltaTime;
				yield return null;
			}
		} else {
			// Without a map change the beast turns to face down over 0.35 s and waits 1.1 s before
			// loading.
			StartCoroutine(RotateDownRoutine(0.35f));
			yield return new EpicUtils.WaitForRealSeconds(1.1f);
		}

		// The wobble is stopped here so it does not keep rotating the beast into the next wave.
		if (_wobbleRoutine != null) {
			StopCoroutine(_wobbleRoutine);
			_wobbleRoutine = null;
		}
		LoadingDoorsUIManager.instance.LoadNextWave();
	}

	protected IEnumerator RotateDownRoutine(float duration) {
		Quaternion fromAngle = transform.rotation;
		// Rotation zero is the Down direction that ChangeDirection uses.
		Quaternion toAngle = Quaternion.Euler(Vector3.zero); // Down to player angle
		float startTime = Time.realtimeSinceStartup;
		float percentComplete = 0f;
		// Progress uses real time since startup. A zero duration skips the turn and snaps straight
		// to Down.
		if (duration > 0f) {
			while (percentComplete < 1f) {
				transform.rotation = Quaternion.Lerp(fromAngle, toAngle, percentComplete);
				percentComplete = (Time.realtimeSinceStartup - startTime) / duration;
				percentComplete = Mathf.Clamp(percentComplete, 0f, 1f);
				yield return null;
			}
		}
		// Also sets currentlyFacingSpawner to Central and fixes the exact final rotation.
		ChangeDirection(Constants.BeastDirection.Down);
	}

	private IEnumerator WaveInitRoutine() {
		// Runs only when the map changed, walking in from the lower corner opposite the side the
		// beast left by.
		if (WaveManager.instance.previousArea.mapId != WaveManager.instance.currentArea.mapId) {
			// Walk out of a doorway
			Vector3 cornerPosition;
			if (_isWalkingOutOnRight) {
				cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.LowerLeft);
				ChangeDirection(Constants.BeastDirection.UpperRight);
				_wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperRight);
			} else {
				cornerPosition = MapManager.instance.GetExtendedSpawnLocalPosition(MapManager.Spawner.LowerRight);
				ChangeDirection(Constants.BeastDirection.UpperLeft);
				_wobbleRoutine = WalkWobbleRoutine(Constants.BeastDirection.UpperLeft);
			}
			StartCoroutine(_wobbleRoutine);
			// Start in the corner and walk to the centre
			transform.localPosition = new Vector3(cornerPosition.x, cornerPosition.y, transform.localPosition.z);
			Vector3 centralPosition = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Central);
			// Speed starts at 18 and drops by 8 units per second each second until it is no higher
			// than 12.
			float speed = 18f;
			while (transform.localPosition != centralPosition) {
				Vector2 beastPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
				Vector2 newBeastPosition2D = Vector2.MoveTowards(beastPosition, centralPosition, Time.deltaTime * speed);
				transform.localPosition = new Vector3(newBeastPosition2D.x, newBeastPosition2D.y, transform.localPosition.z);
				if (speed > 12f) {
					speed -= 8f * Time.deltaTime;
				}
				yield return null;
			}
			// A frame passes before and after stopping the wobble, then the beast turns to face
			// down.
			yield return null;
			StopCoroutine(_wobbleRoutine);
			_wobbleRoutine = null;
			yield return null;
			StartCoroutine(RotateDownRoutine(0.35f));
		}
	}

	private IEnumerator WalkWobbleRoutine(Constants.BeastDirection direction) {
		int angleMax = 0;
		int angleMin = 0;
		// Each half swing takes 0.06 s of real time, so 20 round trips last about 2.4 s.
		float halfSwingDuration = 0.06f;
		// The swing is ±7° around the 135° heading that ChangeDirection sets for the upper
		// corners.
		if (direction == Constants.BeastDirection.UpperLeft) {
			angleMax = -142;
			angleMin = -128;
		} else if (direction == Constants.BeastDirection.UpperRight) {
			angleMax = 142;
			angleMin = 128;
		} else {
			// Other directions only log a warning; with both angles at 0, the loop swings between
			// 0° and 0°.
			Debug.LogWarning("Beast should not wobble in direction: " + direction);
		}
		int wobbleCount = 20;
		for (int i = 0; i < wobbleCount; i++) {
			// RoundTrip
			Quaternion fromAngle = transform.rotation;
			Quaternion toAngle = Quaternion.Euler(new Vector3(0f, 0f, angleMax));
			float startTime = Time.realtimeSinceStartup;
			float percentComplete = 0f;
			while (percentComplete < 1f) {
				transform.rotation = Quaternion.Lerp(fromAngle, toAngle, percentComplete);
				percentComplete = (Time.realtimeSinceStartup - startTime) / halfSwingDuration;
				percentComplete = Mathf.Clamp(percentComplete, 0f, 1f);
				yield return null;
			}
			fromAngle = transform.rotation;
			toAngle = Quaternion.Euler(new Vector3(0f, 0f, angleMin));
			startTime = Time.realtimeSinceStartup;
			percentComplete = 0f;
			while (percentComplete < 1f) {
				transform.rotation = Quaternion.Lerp(fromAngle, toAngle, percentComplete);
				percentComplete = (Time.realtimeSinceStartup - startTime) / halfSwingDuration;
				percentComplete = Mathf.Clamp(percentComplete, 0f, 1f);
				yield return null;
			}
		}
	}

#endregion

#region Helper Methods

	/// <summary>
	/// Public route into the protected scrap setter, so onScrapChange fires with the old total.
	/// </summary>
	public void IncreaseScrap(int increase) {
		scrap += increase;
	}

#endregion
}
