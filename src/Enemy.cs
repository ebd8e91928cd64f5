/*
 * Abstract MonoBehaviour base for enemies that walk toward the beast, wait out a delay, then
 * attack on a repeating timer, all driven by the LogicState switch in Update. OnEnable resets a
 * reused object: it clears status effects and upgrades, attaches health and status bars, calls the
 * subclass's InitStats, refills health, and subscribes to Beast events; OnDisable recycles the
 * bars and unsubscribes. Hits go through TakeDamage, which applies freeze and weakness crit rules,
 * crit power and variance, then writes the health setter, which calls Die once when health first
 * drops to zero or below. Status effects live in a list whose Add and Remove methods apply and
 * undo their side effects; timed ones end through coroutines, and poison and burning tick from
 * Update. The static delegates are shared by every enemy, so one subscription hears all deaths,
 * hits, crits and added effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Base enemy script.
public abstract class Enemy : MonoBehaviour
{
    // general constants
    protected const float Knockback_Duration = 0.15f;
    /// <summary>
    /// Seconds the Collider2D stays disabled in StartSpawnInvincibilityRoutine.
    /// </summary>
    protected const float Spawn_Invincibility_Time = 0.25f;

    [Header("General")]
    public EnemyManager.EnemyType enemyType;
    public Animator mainAnimator;
    public EnemyManager.HealthBarType healthBarType;
    /// <summary>
    /// When true, Die parks the enemy in Idle and plays the Death animation instead of recycling it
    /// at once.
    /// </summary>
    public bool hasDeathState;
    /// <summary>
    /// OnEnable applies these after InitStats, so a subclass can change them in Awake or InitStats.
    /// </summary>
    protected AnimationTrigger _startingAnimation = AnimationTrigger.Move;
    protected LogicState _startingLogicState = LogicState.Moving;

    public bool isTutorialEnemy { get; protected set; }
    /// <summary>
    /// Offset of this enemy's lane from the beast. Movement, knockback and suck targets and the
    /// nova bomb position all use it; OnEnable resets it to zero and spawned children copy it.
    /// </summary>
    public Vector2 laneOffset { get; set; }
    public MapManager.Spawner spawner { get; set; }
    /// <summary>
    /// Written only through ChangeLogicState, which also resets the action timer for the attack
    /// states.
    /// </summary>
    public LogicState logicState { get; private set; }

    private float _maxHealth = 100.0f;
    public float maxHealth
    {
        // The stored value is unscaled and the difficulty multiplier is applied on every read.
        // A compound assignment like maxHealth *= x would store the scaled value, so upgrades
        // scale _maxHealth.
        get { return _maxHealth * DifficultyHelper.GetEnemyHealthMultiplier(); }
        set { _maxHealth = value; }
    }
    private float _attackDelay = 0.0f;
    public float attackDelay
    {
        // Seconds spent in WaitingToAttack before the first attack, scaled by difficulty on every
        // read like maxHealth.
        get { return _attackDelay * DifficultyHelper.GetAttackDelayMultiplier(); }
        set { _attackDelay = value; }
    }
    private float _attackRate = 1.0f;
    public float attackRate
    {
        // Seconds between repeated attacks once in Attacking; unlike attackDelay it is not scaled
        // by difficulty.
        get { return _attackRate; }
        set { _attackRate = value; }
    }
    private float _attackRange = 2.85f;
    public float attackRange
    {
        // Compared against the straight-line distance to the beast in IsInAttackRange.
        get { return _attackRange; }
        set { _attackRange = value; }
    }
    private int _attackDamage = 1;
    public int attackDamage
    {
        get { return _attackDamage; }
        set { _attackDamage = value; }
    }
    private float _moveSpeed = 5.7f;
    public float moveSpeed
    {
        // Slow and fast fractions multiply the base: 5.7 with a 0.5 slow and the 0.5 fast bonus
        // gives 5.7 * 0.5 * 1.5 = 4.275. The clamp keeps a slow above 1 from making the speed
        // negative.
        get { return Mathf.Max(0, (_moveSpeed * (1 - _moveSlowPercent)) * (1 + _moveFastPercent)); }
        set { _moveSpeed = value; }
    }
    private int _scrapValue = 10;
    public int scrapValue
    {
        get { return _scrapValue; }
        set { _scrapValue = value; }
    }
    private float _knockbackMultiplier = 1.0f;
    public float knockbackMultiplier
    {
        get { return _knockbackMultiplier; }
        set { _knockbackMultiplier = value; }
    }
    private float _scale = 1.0f;
    public float scale
    {
        get { return _scale; }
    }
    private float _knockbackStun = Knockback_Duration;
    public float knockbackStun
    {
        get
        {
            // Defaults to Knockback_Duration (0.15 s) and is scaled by difficulty on read;
            // CustomKnockbackMotionRoutine waits this long after the push.
            return _knockbackStun * DifficultyHelper.GetKnockbackStunMultiplier();
        }
            
        set { _knockbackStun = value; }
    }
    private bool _doesIgnoreOffset = false;
    public bool doesIgnoreOffset
    {
        get { return _doesIgnoreOffset; }
        protected set { _doesIgnoreOffset = value; }
    }
    private float _health = 0.0f;
    public float health
    {
        get { return _health; }
        protected set
        {
            // Die runs before _health is overwritten, so while Die runs health still reads the old
            // positive value and TriggerAnimation, which refuses to animate at zero health, can
            // still play Death. The _health > 0 test makes the death fire only on the first
            // crossing; later hits on a dead enemy, and any raise in health, skip it.
            if (value < _health &&         // if we're losing health
                value <= 0 &&              // and we're zero or less
                _health > 0)               // and we weren't already zero
            {
                Die();                    // then die
            }
            _health = value;

            // Some health bar types yield no bar, so the script can be null here.
            if (_healthBarScript != null)
            {
                _healthBarScript.UpdateHealth(health, maxHealth);
            }
        }
    }

    public Depth startDepth { get; protected set; }

    /// <summary>
    /// Timer shared by WaitingToAttack and Attacking; ChangeLogicState zeroes it when either state
    /// is entered.
    /// </summary>
    protected float _currentActionTime = 0.0f;

    /// <summary>
    /// AddUpgrade keeps this free of duplicates and of EnemyUpgrade.None.
    /// </summary>
    private List<EnemyUpgrade> _upgrades = null;

    // Coroutine Handles
    protected IEnumerator _knockbackRoutineReference = null;

    // Health Bar vars
    public bool showStatusEffectBar = true;
    private GameObject _statusEffectBar = null;
    private StatusEffectBar _statusEffectBarScript = null;
    private GameObject _healthBar = null;
    private HealthBar _healthBarScript = null;

    // Delegates
    public delegate void DeathEvent(DelegateParams.EnemyDeath deathParams);
    /// <summary>
    /// Static, so subscribers hear every enemy's death; the payload carries the scrap reward and
    /// whether the beast caused it.
    /// </summary>
    public static DeathEvent onDeath = null;
    public delegate void DamageEvent(DelegateParams.EnemyDamage damageParams);
    public static DamageEvent onTakeDamage = null;
    public delegate void CritEvent(Enemy enemy);
    public static CritEvent onCrit = null;
    public delegate void StatusEffectEvent(StatusEffect effect);
    public static StatusEffectEvent onAddStatusEffect = null;

    /// <summary>
    /// Called on each OnEnable before health is refilled, so the stats it sets decide the starting
    /// health.
    /// </summary>
    protected abstract void InitStats();

    /// <summary>
    /// Allocates the lists once per object; OnEnable and every status and upgrade method assume
    /// they exist.
    /// </summary>
    protected virtual void Awake()
    {
        laneOffset = new Vector3(0, 0);

        _upgrades = new List<EnemyUpgrade>();
        _currentStatusEffects = new List<StatusEffect>();
        _statusImmunities = new List<StatusEffect>();
    }

    /// <summary>
    /// Order matters: the bars must exist before health is assigned so the setter can update the
    /// new health bar, and health must be refilled before ChangeLogicState and TriggerAnimation
    /// because TriggerAnimation does nothing while health is zero or below. Assigning a positive
    /// health never triggers Die, even when a reused object left _health at zero.
    /// </summary>
    protected virtual void OnEnable()
    {
        _knockbackRoutineReference = null;

        laneOffset = Vector3.zero;

        // status effects
        ResetStatusEffects();

        // upgrades
        ClearUpgrades();

        CreateHealthBar();
        CreateStatusEffectBar();
        
        InitStats();
        health = maxHealth;

        ChangeLogicState(_startingLogicState);
        TriggerAnimation(_startingAnimation);

        // Paired with the removals in OnDisable so a reused enemy does not collect duplicate
        // handlers.
        Beast.onDeath += HandleBeastDeath;
        Beast.onRampageEnd += HandleRampage;
    }

    protected virtual void OnDisable()
    {
        _knockbackRoutineReference = null;

        RecycleHealthBar();
        RecycleStatusEffectBar();

        Beast.onDeath -= HandleBeastDeath;
        Beast.onRampageEnd -= HandleRampage;
    }

    protected virtual void Update()
    {
        // Checked every frame, so the enemy goes Idle as soon as the beast is gone, besides the
        // delayed stop from HandleBeastDeath.
        if (!GameManager.instance.isActiveBeastAlive)
        {
            StopAllActions();
            return;
        }

        // Damage-over-time ticks run before the state logic, and each tick may kill the enemy.
        if (HasStatusEffect(StatusEffect.Poison))
        {
            UpdatePoison();
        }

        if (HasStatusEffect(StatusEffect.Burning))
        {
            UpdateBurning();
        }

        switch (logicState)
        {
            case LogicState.Moving:
                Move();
                break;

            // Example: with attackDelay 0.5 and attackRate 1.0, the first attack comes 0.5 s after
            // reaching range and the next ones at 1.5 s, 2.5 s and so on.
            case LogicState.WaitingToAttack:
                _currentActionTime += Time.deltaTime;

                if (_currentActionTime >= attackDelay)
                {
                    _currentActionTime = 0.0f;
                    ChangeLogicState(LogicState.Attacking);
                    Attack();
                }
                break;

            case LogicState.Attacking:
                _currentActionTime += Time.deltaTime;

                if (_currentActionTime >= attackRate)
                {
                    _currentActionTime = 0.0f;
                    Attack();
                }
                break;

            // Knockback, freeze, stasis, suck, death and a dead beast all park the enemy here
            // until something sets another state.
            case LogicState.Idle:
                break;
        }
    }

    /// <summary>
    /// Empty by default; subclasses override it.
    /// </summary>
    public virtual void DoSpawnActions()
    {

    }

    /// <summary>
    /// Returns nothing; it resolves crit and variance, raises the events, lowers health (which may
    /// call Die), then plays hit feedback. Any hit, even one that deals zero damage, ends Freeze.
    /// </summary>
    public virtual void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake, bool canPause, bool showDamagePopup, bool canCreateHitParticle, bool onlyPlaySoundOnDeath = false, AudioClip hitClip = null, AudioClip critClip = null)
    {
        AudioClip clipToUse = hitClip;

        // A frozen target shatters: the crit is forced and damage doubles before the crit
        // multiplier, so 20 damage with critPower 1.5 becomes floor(40 * 1.5) = 60 before
        // variance.
        if (HasStatusEffect(StatusEffect.Freeze) &&
            damage > 0)
        {
            critChanceWholeNumber = 100;
            damage *= 2;

            // if frozen, spawn crit particle here
            float zRotation = transform.localRotation.eulerAngles.z + particleZRotation;
            ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.IceExplosion, transform.localPosition, zRotation, MapManager.MapLoader.High);
            AudioManager.instance.PlaySound(AudioManager.instance.iceShatterClip);
        }

        if (HasStatusEffect(StatusEffect.Weak))
        {
            critChanceWholeNumber = 100;
        }

        // Crits need positive damage, a non-tutorial wave and a shown popup, so a hit with the
        // popup hidden never crits.
        bool isCrit = EpicRandom.Range(1f, 100f) <= critChanceWholeNumber &&
                       !WaveManager.instance.isTutorialWave &&
                       damage > 0 &&
                       showDamagePopup == true;         

        if (isCrit)
        {
            // Example: 30 damage with critPower 1.5 floors to 45.
            damage = Mathf.Floor(damage * GameManager.instance.activeBeastClass.critPower);
            clipToUse = critClip;

            if (onCrit != null)
            {
                onCrit(this);
            }
        }

        // After this the damage is a whole number; 45 becomes a pick between 43 and 47.
        damage = GetDamageAfterVariance(damage);

        // Damage below 0.5 rounds both variance bounds to zero, which lands here: the zero-damage
        // clip plays and the popup is hidden.
        if (damage == 0)
        {
            clipToUse = AudioManager.instance.zeroDamageClip;
            showDamagePopup = false;
        }

        if (onTakeDamage != null)
        {
            // Raised before health changes and before Freeze is removed.
            onTakeDamage(new DelegateParams.EnemyDamage(Mathf.RoundToInt(damage), this, showDamagePopup));
        }

        RemoveStatusEffect(StatusEffect.Freeze);

        // create nova bomb here if damage will kill and crit
        if (health - damage <= 0 &&
            isCrit &&
            GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.NovaBombDamage) > 0)
        {
            // Spawned before health is lowered because the setter may call Die and recycle this
            // object; the lane offset is subtracted from the position.
            GameManager.instance.activeBeastClass.SpawnNovaBomb((Vector2)transform.localPosition - laneOffset);
        }

        // This write runs the health setter, which calls Die when the hit kills.
        health -= damage;

        // effect multipliers for burst on hit/death
        const float Min_Hit_Pause_Duration = 0.015f;
        const float Max_Added_Hit_Pause = 0.035f;
        const float Kill_Effect_Multiplier = 1.1f;

        // These curves clamp at 100 and 600 damage. At 350 damage the shake is 0.625, its duration
        // 0.3 and the pause 0.0325 s. A kill scales each by 1.1.
        float shakeMultiplier = Mathf.InverseLerp(100, 600, damage) * MapManager.Max_Added_Shake_Amount + MapManager.Min_Shake_Amount;
        float shakeDuration = Mathf.InverseLerp(100, 600, damage) * MapManager.Max_Added_Shake_Duration + MapManager.Min_Shake_Duration;
        float pauseTime = Mathf.InverseLerp(100, 600, damage) * Max_Added_Hit_Pause + Min_Hit_Pause_Duration;
        if (health <= 0)
        {
            shakeMultiplier *= Kill_Effect_Multiplier;
            shakeDuration *= Kill_Effect_Multiplier;
            pauseTime *= Kill_Effect_Multiplier;
        }
        // create regular hit particle
        if (canCreateHitParticle)
        {
            ParticleManager.instance.CreateParticle(hitParticleType, transform.localPosition, transform.localRotation.eulerAngles.z + particleZRotation, MapManager.MapLoader.High);
        }
                
        // knockback
        if (knockback > 0 && health > 0 && !HasStatusEffect(StatusEffect.Stasis))
        {
            // Skipped on kills and during Stasis. Freeze was removed above, so the Idle state the
            // knockback routine sets replaces the Moving state that removal restored.
            GetKnockedBack(knockback);
        }


        // A killing blow always shakes the map, even when the caller turned shaking off.
        if (canShake || health <= 0)
        {
            MapManager.instance.Shake(shakeMultiplier, shakeDuration, 0);
        }

        if (canPause)
        {
            GameManager.instance.PauseGameForSeconds(pauseTime);
        }

        // Poison and burning ticks pass onlyPlaySoundOnDeath, so their clips play only on the tick
        // that kills.
        if (clipToUse != null &&
            (!onlyPlaySoundOnDeath || health <= 0))
        {
            AudioManager.instance.PlaySound(clipToUse, 0.6f, 0.9f, 0.75f, 1.1f);
        }
    }

    /// <summary>
    /// Gives a whole number within about 5% either side: 100 damage gives bounds 95 and 105, and
    /// EpicRandom.Range picks between them.
    /// </summary>
    private float GetDamageAfterVariance(float damage)
    {
        const float Damage_Variance_Percent = 0.05f;

        int minDamage = Mathf.RoundToInt(damage * (1.0f - Damage_Variance_Percent));
        int maxDamage = Mathf.RoundToInt(damage * (1.0f + Damage_Variance_Percent));
        return EpicRandom.Range(minDamage, maxDamage);
    }

    /// <summary>
    /// Once in range the enemy stops and starts the attack delay; otherwise it steps toward the
    /// beast along its lane at the current moveSpeed.
    /// </summary>
    protected virtual void Move()
    {
        if (IsInAttackRange())
        {
            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
        }
        else
        {
            MoveTowardsBeast();
        }
    }

    /// <summary>
    /// The base attack only plays the animation; TriggerAnimation drops it while the enemy is under
    /// Suck.
    /// </summary>
    protected virtual void Attack()
    {
        TriggerAnimation(AnimationTrigger.Attack);
    }

    /// <summary>
    /// Creates the weapon set in the inspector fields weaponType and weaponLoader.
    /// </summary>
    public virtual void FrameEventCreateWeapon()
    {
        CreateWeapon(weaponType, weaponLoader);
    }

    /// <summary>
    /// Returns the new weapon linked to this enemy, with its "Fire" trigger set when it has an
    /// Animator, its shoot sound played and its CustomSpawnLogic already run.
    /// </summary>
    public GameObject CreateWeapon(WeaponManager.EnemyWeaponType newWeaponType, GameObject newWeaponLoader, bool stayWithEnemy = false, bool hasSpawnInvincibility = false)
    {
        GameObject weapon = WeaponManager.instance.CreateEnemyWeapon(newWeaponType);
        EnemyWeapon weaponScript = weapon.GetComponent<EnemyWeapon>();
        weaponScript.LinkEnemy(gameObject);
        // Parenting with worldPositionStays false places the weapon at the loader's local origin.
        if (newWeaponLoader != null)
        {
            weapon.transform.SetParent(newWeaponLoader.transform, false);
        }

        // Reparenting to the map's weapon loader keeps the world position but stops the weapon
        // from following this enemy afterwards.
        if (!stayWithEnemy)
        {
            weapon.transform.SetParent(MapManager.instance.loaderWeapon.transform);
        }

        if (hasSpawnInvincibility)
        {
            weaponScript.StartSpawnInvincibility();
        }

        // Z is zeroed and scale reset after parenting so depth and size do not depend on the
        // parent chain.
        weapon.transform.localPosition = new Vector3(weapon.transform.localPosition.x, weapon.transform.localPosition.y, 0);

        weapon.transform.localScale = Vector3.one;

        Animator animator = weapon.GetComponent<Animator>();

        // need to check for null since some weapons don't have animations
        if (animator != null)
        {
            animator.SetTrigger("Fire");
        }

        AudioClip shootSound = WeaponManager.instance.GetEnemyWeaponSound(newWeaponType);

        if (shootSound != null)
        {
            AudioManager.instance.PlaySound(shootSound, 1.0f, 1.0f, 0.8f, 1.2f);
        }

        // Runs last, after linking, parenting and positioning.
        weaponScript.CustomSpawnLogic();

        return weapon;
    }

    [Header("Weapon")]
    public WeaponManager.EnemyWeaponType weaponType;
    public GameObject weaponLoader;

    /// <summary>
    /// Die(false) gives no particle, scrap, bomb or rocket, but onDeath still fires with
    /// killedByBeast false. Health is not changed.
    /// </summary>
    public void SelfDestruct()
    {
        AudioManager.instance.PlaySound(selfDestructClip);
        Die(false);
    }

    /// <summary>
    /// Stops the enemy after a short delay rather than at once.
    /// </summary>
    private void HandleBeastDeath()
    {
        StartCoroutine(StopAllActionsDelayRoutine());
    }

    public IEnumerator StopAllActionsDelayRoutine()
    {
        const float Delay_Time = 0.25f;

        yield return new EpicUtils.WaitForRealSeconds(Delay_Time);

        StopAllActions();
    }

    protected void StopAllActions()
    {
        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.Idle);
    }

    /// <summary>
    /// When the beast's rampage mutation gives a slow percent, every enemy listening at that moment
    /// is slowed for 3 s.
    /// </summary>
    private void HandleRampage(int killCount, int scrapBonus)
    {
        float slowPercent = GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.RampageSlowPercent);

        if (slowPercent > 0)
        {
            const float Slow_Duration = 3.0f;

            ApplySlow(slowPercent, Slow_Duration);
        }
    }

    [Header("Audio")]
    public AudioClip deathClip;
    public AudioClip selfDestructClip;

    [Header("Particles")]
    public ParticleManager.ParticleType hitParticleType;
    public ParticleManager.ParticleType deathParticleType;
    public int particleZRotation;
    
    /// <summary>
    /// Runs from the health setter before _health is updated, or from SelfDestruct.
    /// </summary>
    protected virtual void Die(bool killedByBeast = true)
    {
        Beast beast = GameManager.instance.activeBeastClass;
        int scrapReward = 0;

        if (killedByBeast)
        {
            ParticleManager.ParticleType deathParticleTypeToUse = deathParticleType;

            // check for treasure chest status effects
            if (HasStatusEffect(Enemy.StatusEffect.Treasure))
            {
                deathParticleTypeToUse = ParticleManager.ParticleType.TreasureExplosion;
            }

            // create particle
            ParticleManager.instance.CreateParticle(deathParticleTypeToUse, transform.localPosition, transform.localRotation.eulerAngles.z + particleZRotation, MapManager.MapLoader.High);

            // award scrap
            scrapReward = Mathf.RoundToInt(scrapValue * GetUpgradeScoreMultiplier());
            
            // The combo bonus is added only when the upgraded reward is positive. Example:
            // scrapValue 10 with upgrade score 1.5 gives 15; combo 4 makes 19; a difficulty
            // multiplier of 1.2 gives 22.8, rounded to 23.
            if (scrapReward > 0)
            {
                scrapReward += beast.comboCount;
            }

            scrapReward = Mathf.RoundToInt(scrapReward * DifficultyHelper.GetScrapMultiplier());
        }

        // Raised before any recycling, so subscribers see the enemy still in place.
        if(onDeath != null)
        {
            onDeath(new DelegateParams.EnemyDeath(scrapReward, this, killedByBeast));
        }

        // spawn after hitting
        if (HasStatusEffect(StatusEffect.Bomb) && killedByBeast)
        {
            // The new bomb enemy takes this enemy's spawner and lane, and the effect is removed so
            // this death spawns one bomb only.
            SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType.Bomb, true);
            RemoveStatusEffect(Enemy.StatusEffect.Bomb);
        }

        if (HasStatusEffect(StatusEffect.Rocket) && killedByBeast)
        {
            GameObject rocket = CreateWeapon(WeaponManager.EnemyWeaponType.TrackingMissile, weaponLoader, false, true);
            EnemyWeapon weaponScript = rocket.GetComponent<EnemyWeapon>();
            weaponScript.isCounterClockwise = EpicRandom.Range(0, 1) == 1;
        }

        // either play death anim or recycle
        if (hasDeathState)
        {
            // The object stays alive for the Death animation; health still reads positive here, so
            // TriggerAnimation lets the trigger through.
            ChangeLogicState(LogicState.Idle);
            TriggerAnimation(AnimationTrigger.Death);
        }
        else
        {
            ObjectPool.Recycle(gameObject);
        }
    }

    /// <summary>
    /// Measured to the beast's own position, without the lane offset.
    /// </summary>
    protected bool IsInAttackRange()
    {
        float distanceToBeast = Vector2.Distance(transform.localPosition, MapManager.instance.beastLocalPosition);

        return distanceToBeast <= attackRange;
    }

    private void RecycleHealthBar()
    {
        if (_healthBar != null)
        {
            ObjectPool.Recycle(_healthBar);
            _healthBar = null;
            _healthBarScript = null;
        }
    }

    private void RecycleStatusEffectBar()
    {
        // The bar is reset before it returns to the pool so its next owner starts without this
        // enemy's icons.
        if (_statusEffectBar != null && _statusEffectBarScript != null)
        {
            _statusEffectBarScript.Reset();
            ObjectPool.Recycle(_statusEffectBar);
            _statusEffectBar = null;
            _statusEffectBarScript = null;
        }
    }

    /// <summary>
    /// Step size and lane handling come from the GameObject extension, using the current moveSpeed.
    /// </summary>
    protected void MoveTowardsBeast()
    {
        gameObject.MoveTowardsBeast(laneOffset, moveSpeed);
    }

    // knockback
    public void GetKnockedBack(float baseDistance)
    {
        // Example: base 2 with knockbackMultiplier 1.5 gives 3; Lightweight doubles it to 6, and
        // Heavy then quarters it to 1.5.
        float knockbackDistance = baseDistance * knockbackMultiplier;

        if (HasStatusEffect(Enemy.StatusEffect.Lightweight))
        {
            knockbackDistance *= 2;
        }

        if (HasStatusEffect(Enemy.StatusEffect.Heavy))
        {
            knockbackDistance *= 0.25f;
        }        

        // The final distance stays between 0 and 10.
        knockbackDistance = Mathf.Clamp(knockbackDistance, 0.0f, 10.0f);

        // A new hit restarts the knockback: the running routine is stopped, so only one ever moves
        // the enemy.
        if (_knockbackRoutineReference != null)
        {
            StopCoroutine(_knockbackRoutineReference);
        }

        _knockbackRoutineReference = DefaultKnockbackMotionRoutine(knockbackDistance);

        StartCoroutine(_knockbackRoutineReference);
    }

    /// <summary>
    /// Wraps the overridable motion so the shared post-knockback step always follows it.
    /// </summary>
    private IEnumerator DefaultKnockbackMotionRoutine(float knockbackDistance)
    {
        yield return CustomKnockbackMotionRoutine(knockbackDistance);

        DefaultPostknockbackAction();
    }

    protected virtual IEnumerator CustomKnockbackMotionRoutine(float knockbackDistance)
    {
        // A zero push skips the motion and the stun, but DefaultPostknockbackAction still runs and
        // sets Moving again.
        if (knockbackDistance <= 0)
        {
            yield break;
        }

        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.Hurt);

        // The push goes outward along the lane: the target is the current distance from the lane
        // point plus the knockback distance.
        float distanceFromBeast = Vector2.Distance(transform.localPosition, MapManager.instance.beastLocalPosition + (Vector3)laneOffset);
        Vector2 moveTo = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast + knockbackDistance, laneOffset);
        // Speed is set so the trip takes Knockback_Duration: 3 units cover 0.15 s at 20 units per
        // second.
        float knockbackSpeed = knockbackDistance / Knockback_Duration;
        float currentKnockbackTime = 0.0f;
        // The loop stops on arrival, after 0.225 s (1.5 times the duration), or as soon as
        // anything moves the state off Idle.
        while (((Vector2)transform.localPosition != moveTo) &&
               currentKnockbackTime < (Knockback_Duration * 1.5f) && 
               logicState == LogicState.Idle)
        {
            gameObject.MoveTowardsPosition(moveTo, Vector2.zero, knockbackSpeed);
            yield return null;
            currentKnockbackTime += Time.deltaTime;
        }

        // increase hit stun duration from mutation
        float hitStunIncrease = GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.HitStunIncreasePercent);
        // The Stun effect is only added when the mutation lengthens the stun.
        if (hitStunIncrease > 0)
        {
            AddStatusEffect(StatusEffect.Stun);
        }

        // Example: knockbackStun 0.15 with a 0.5 increase waits 0.225 s.
        yield return new WaitForSeconds(knockbackStun * (1 + hitStunIncrease));

        RemoveStatusEffect(StatusEffect.Stun);
    }

    private void DefaultPostknockbackAction()
    {
        // Freeze and Stasis restore Moving themselves when they are removed, so the enemy stays
        // put while either is active.
        if (!HasStatusEffect(StatusEffect.Freeze) &&
            !HasStatusEffect(StatusEffect.Stasis))
        {
            CustomPostKnockbackAction();
        }

        _knockbackRoutineReference = null;
    }

    /// <summary>
    /// Subclasses override this to choose what follows a knockback; the base resumes walking.
    /// </summary>
    protected virtual void CustomPostKnockbackAction()
    {
        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }

    protected GameObject SpawnEnemyAtCurrentPosition(EnemyManager.EnemyType spawnedEnemyType, bool hasSpawnInvincibility = false)
    {
        Vector3 spawnPosition = transform.localPosition;
        GameObject spawnedEnemyObject = WaveManager.instance.SpawnEnemy(spawnedEnemyType, spawnPosition, false, hasSpawnInvincibility);
        Enemy spawnedEnemyScript = spawnedEnemyObject.GetComponent<Enemy>();
        // The child inherits spawner and lane so it follows the same path as its parent.
        spawnedEnemyScript.spawner = spawner;
        spawnedEnemyScript.laneOffset = laneOffset;

        return spawnedEnemyObject;
    }
       
    /// <summary>
    /// Deals this enemy's attackDamage to the given beast.
    /// </summary>
    public void HitBeast(Beast beast)
    {
        beast.ApplyDamage(attackDamage);
    }

    /// <summary>
    /// Values start at 1; each name matches an Animator trigger string in TriggerAnimation.
    /// </summary>
    public enum AnimationTrigger
    {
        Attack = 1,
        Move,
        Idle,
        Hurt,
        TransitionToMove,
        CustomState,
        CustomState2,
        Death
    }

    public void TriggerAnimation(AnimationTrigger trigger)
    {
        // Dead or animator-less enemies ignore all triggers; the health setter's ordering is what
        // lets Death through.
        if (mainAnimator == null || health <= 0)
        {
            return;
        }

        // reset all
        mainAnimator.ResetTrigger("Attack");
        // Every trigger is cleared first so a trigger set earlier and not yet consumed cannot fire
        // after the new one.
        mainAnimator.ResetTrigger("Idle");
        mainAnimator.ResetTrigger("Move");
        mainAnimator.ResetTrigger("Hurt");
        mainAnimator.ResetTrigger("TransitionToMove");
        mainAnimator.ResetTrigger("CustomState");
        mainAnimator.ResetTrigger("CustomState2");
        mainAnimator.ResetTrigger("Death");

        // set current
        switch (trigger)
        {
            case AnimationTrigger.Attack:
                // Attack is suppressed while the enemy is being pulled by Suck.
                if (!HasStatusEffect(StatusEffect.Suck))
                {
                    mainAnimator.SetTrigger("Attack");
                }
                break;

            case AnimationTrigger.Idle:
                mainAnimator.SetTrigger("Idle");
                break;

            case AnimationTrigger.Move:
                mainAnimator.SetTrigger("Move");
                break;

            case AnimationTrigger.Hurt:
                mainAnimator.SetTrigger("Hurt");
                break;

            case AnimationTrigger.TransitionToMove:
                mainAnimator.SetTrigger("TransitionToMove");
                break;

            case AnimationTrigger.CustomState:
                mainAnimator.SetTrigger("CustomState");
                break;

            case AnimationTrigger.CustomState2:
                mainAnimator.SetTrigger("CustomState2");
                break;

            case AnimationTrigger.Death:
                mainAnimator.SetTrigger("Death");
                break;
        }

        // Runs for every trigger that gets past the early return, so subclasses can add their own
        // animation work.
        DoCustomAnimations(trigger);

    }
    protected virtual void DoCustomAnimations(AnimationTrigger trigger)
    {
    }

    // custom logic state
    public enum LogicState
    {
        Moving = 1,
        WaitingToAttack,
        Attacking,
        Idle
    }

    /// <summary>
    /// Re-entering WaitingToAttack after a knockback restarts the full attack delay, because the
    /// timer is zeroed here.
    /// </summary>
    protected void ChangeLogicState(LogicState newState)
    {
        logicState = newState;

        if (newState == LogicState.Attacking || newState == LogicState.WaitingToAttack)
        {
            _currentActionTime = 0.0f;
        }
    }

    // adds a random upgrade to this enemy based on the wave number    
    public void AddRandomUpgrade()
    {
        // dev
        if (EpicDebug.Force_EnemyUpgrade != null)
        {
            // A forced upgrade is applied on every call, skipping the chance roll.
            AddUpgrade(EpicDebug.Force_EnemyUpgrade);
            return;
        }

        EnemyUpgrade theUpgrade = EnemyUpgrade.None;
        // The chance is in thousandths: a wave chance of 50 with multiplier 1.5 becomes 75, about
        // 75 in 1000.
        int chanceOfUpgradeThousandthValue = Mathf.CeilToInt(WaveManager.instance.GetEnemyUpgradeChanceThisWave() * DifficultyHelper.GetUpgradeChanceMultiplier());

        if (EpicRandom.Range(1, 1000) <= chanceOfUpgradeThousandthValue)
        {            
            List<EnemyUpgrade> upgradesExcluded = new List<EnemyUpgrade>();
            upgradesExcluded.Add(EnemyUpgrade.None);
            // None is excluded so a successful roll always yields a real upgrade.
            theUpgrade = EpicRandom.GetRandomElementOfList(EnemyUpgrade.allUpgrades, upgradesExcluded);
        }

        // When the roll fails this passes None, which AddUpgrade ignores.
        AddUpgrade(theUpgrade);
    }

    public void StartSpawnInvincibility()
    {
        StartCoroutine(StartSpawnInvincibilityRoutine());
    }

    public IEnumerator StartSpawnInvincibilityRoutine()
    {
        // Assumes a Collider2D is present; while it is off the enemy cannot be hit.
        gameObject.GetComponent<Collider2D>().enabled = false;

        yield return new WaitForSeconds(Spawn_Invincibility_Time);

        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    public void AddUpgrade(EnemyUpgrade upgrade)
    {
        // A repeated upgrade changes nothing, so health multipliers never stack for the same
        // upgrade.
        if (_upgrades.Contains(upgrade) ||
            upgrade == EnemyUpgrade.None)
        {
            return;
        }

        _upgrades.Add(upgrade);
        // Example: stored max 100 with healthMultiple 2 becomes 200; at a difficulty multiplier of
        // 1.5 health is refilled to 300.
        _maxHealth *= upgrade.healthMultiple;
        // Refilling to the new max also heals any damage already taken.
        health = maxHealth;
        // Upgrades without a status effect pass None, which AddStatusEffect rejects.
        AddStatusEffect(upgrade.statusEffect);
    }

    public bool HasUpgrade(EnemyUpgrade upgrade)
    {
        return _upgrades.Contains(upgrade);
    }

    /// <summary>
    /// Only empties the list.
    /// </summary>
    public void ClearUpgrades()
    {
        _upgrades.Clear();        
    }

    /// <summary>
    /// Score bonuses add rather than multiply: upgrades with 0.25 and 0.5 give 1.75.
    /// </summary>
    public float GetUpgradeScoreMultiplier()
    {
        float scoreMultiplier = 1.0f;

        foreach (EnemyUpgrade upgrade in _upgrades)
        {
            scoreMultiplier += upgrade.scoreIncrease;
        }

        return scoreMultiplier;
    }

    public void CreateHealthBar()
    {        
        // Does nothing when a bar is already attached.
        if (_healthBar != null)
        {
            return;
        }

        GameObject healthBarObject = EnemyManager.instance.GetEnemyHealthBar(healthBarType);

        // Health bar types with no prefab leave the enemy without a bar, which the health setter
        // allows for.
        if (healthBarObject == null)
        {
            return;
        }

        // The spawn position is provisional; the bar is reparented under the map's health bar
        // loader and its Z and scale reset below.
        _healthBar = ObjectPool.Spawn(healthBarObject, new Vector3(0, 30, 0));
        _healthBarScript = _healthBar.GetComponent<HealthBar>();
        _healthBarScript.Init(gameObject);
        _healthBar.transform.SetParent(MapManager.instance.loaderHealthBar.transform);
        _healthBar.transform.localScale = Vector3.one;
        _healthBar.transform.localPosition = new Vector3(_healthBar.transform.localPosition.x, _healthBar.transform.localPosition.y, 0);
    }

    public void CreateStatusEffectBar()
    {
        // Unlike the health bar, an existing status bar is reused and then re-initialised for this
        // enemy.
        if (_statusEffectBar == null)
        {          
            _statusEffectBar = ObjectPool.Spawn(StatusEffectManager.instance.statusEffectBar, new Vector3(0, 30, 0));
        }

        _statusEffectBarScript = _statusEffectBar.GetComponent<StatusEffectBar>();
        _statusEffectBarScript.Init(gameObject);
        // The bar goes under the map's status bar loader, and its Z and scale are reset the same
        // way as the health bar's.
        _statusEffectBar.transform.SetParent(MapManager.instance.loaderStatusEffectBar.transform);
        _statusEffectBar.transform.localScale = Vector3.one;
        _statusEffectBar.transform.localPosition = new Vector3(_statusEffectBar.transform.localPosition.x, _statusEffectBar.transform.localPosition.y, 0);
    }

    /// <summary>
    /// Changes only local Z and keeps X and Y.
    /// </summary>
    public void UpdateZ(float localZ)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, localZ);
    }

    /// <summary>
    /// Fractions read by moveSpeed; Slow and Fast set them and their removal clears them.
    /// </summary>
    private float _moveSlowPercent = 0.0f;
    private float _moveFastPercent = 0.0f;

    private float _poisonDamage = 0.0f;
    /// <summary>
    /// Seconds between poison and burning ticks; it also converts a duration into a tick count.
    /// </summary>
    const float Damage_Over_Time_Tick_Rate = 0.25f;
    private int _poisonTickCount = 0;
    private float _poisonTickTime = 0.0f;

    private float _burningDamage = 0.0f;
    private int _burningTickCount = 0;
    private float _burningTickTime = 0.0f;

    /// <summary>
    /// Created when Freeze is added and recycled when it is removed.
    /// </summary>
    private GameObject _freezeGizmo = null;

    // lists
    private List<StatusEffect> _currentStatusEffects = null;
    /// <summary>
    /// Effects listed here, or All, are refused by AddStatusEffect and ApplySuck.
    /// </summary>
    protected List<StatusEffect> _statusImmunities = null;
    public List<StatusEffect> currentStatusEffects
    {
        get { return _currentStatusEffects; }
    }

    public enum StatusEffect
    {
        None,
        All,
        Slow,
        Fast,
        Bomb,
        Poison,
        Weak,
        ExtraHp,
        HealthBot,
        Treasure,
        Stun,
        Freeze,
        Suck,
        Lightweight,
        Heavy,
        Rocket,
        Burning,
        Stasis
    };

    public enum Depth
    {
        Low = 2,        // healthbars go here so they're far up as possible
        Neutral = 0,
        GroundHigh = -2,
        GroundHigher = -3,
        AirHigh = -4,
        AirHigher = -5,
        AirHighest = -20
    };
            
    /// <summary>
    /// Runs each effect's removal side effects; going from the end keeps the indices valid as each
    /// removal shrinks the list.
    /// </summary>
    public void ResetStatusEffects()
    {
        for (int i = _currentStatusEffects.Count - 1; i >= 0; i--)
        {
            RemoveStatusEffect(_currentStatusEffects[i]);
        }

        _currentStatusEffects.Clear();
    }
    
    public void ApplySlow(float slowPercent, float duration)
    {
        // Coroutines cannot start on an inactive object, so a slow on a disabled enemy is dropped.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ApplySlowRoutine(slowPercent, duration));
        }
    }

    private IEnumerator ApplySlowRoutine(float slowPercent, float duration)
    {
        // An enemy that is already slowed keeps its first slow's percent and timer; the new slow
        // is ignored.
        if (AddStatusEffect(StatusEffect.Slow))
        {
            _moveSlowPercent = slowPercent;
            yield return new WaitForSeconds(duration);
            RemoveStatusEffect(StatusEffect.Slow);
        }
    }

    public void ApplyWeakness(float durationSeconds)
    {
        StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Weak, durationSeconds));
    }

    /// <summary>
    /// Damage is split into 0.25 s ticks: 40 over 2 s gives 8 ticks of 5. A stronger tick value
    /// replaces the current one and a longer tick count replaces the current count, each on its
    /// own.
    /// </summary>
    public void ApplyPoison(float poisonTotalDamage, float durationSeconds)
    {
        AddStatusEffect(StatusEffect.Poison);

        float tickCount = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
        float damagePerTick = poisonTotalDamage / tickCount;

        if (damagePerTick > _poisonDamage)
        {
            _poisonDamage = damagePerTick;
        }

        // Resetting the tick timer makes the next Update deal a tick at once.
        if (tickCount > _poisonTickCount)
        {
            _poisonTickCount = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
            _poisonTickTime = 0.0f;
        }
    }

    private void UpdatePoison()
    {
        _poisonTickTime -= Time.deltaTime;

        // Ticks run only while the count is positive; the timer keeps counting down between ticks.
        if (_poisonTickTime <= 0 &&
            _poisonTickCount > 0)
        {
            // A tick has no crit chance, knockback, shake, pause or hit particle; the popup shows,
            // and the sound plays only if the tick kills.
            TakeDamage(_poisonDamage, 0, 0, false, false, true, false, true, AudioManager.instance.poisonDeathClip, AudioManager.instance.poisonDeathClip);
            _poisonTickCount--;
            _poisonTickTime = Damage_Over_Time_Tick_Rate;

            if (_poisonTickCount <= 0)
            {
                RemoveStatusEffect(StatusEffect.Poison);
            }
        }
    }

    /// <summary>
    /// Works like ApplyPoison, but for burning, with its own stored damage and count.
    /// </summary>
    public void ApplyBurning(float burningTotalDamage, float durationSeconds)
    {
        AddStatusEffect(StatusEffect.Burning);

        float tickCount = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
        float damagePerTick = burningTotalDamage / tickCount;

        if (damagePerTick > _burningDamage)
        {
            _burningDamage = damagePerTick;
        }

        if (tickCount > _burningTickCount)
        {
            _burningTickCount = Mathf.RoundToInt(durationSeconds / Damage_Over_Time_Tick_Rate);
            _burningTickTime = 0.0f;
        }
    }

    /// <summary>
    /// Same tick cycle as UpdatePoison, using the generic hit and crit clips.
    /// </summary>
    private void UpdateBurning()
    {
        _burningTickTime -= Time.deltaTime;

        if (_burningTickTime <= 0 &&
            _burningTickCount > 0)
        {
            TakeDamage(_burningDamage, 0, 0, false, false, true, false, true, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
            _burningTickCount--;
            _burningTickTime = Damage_Over_Time_Tick_Rate;

            if (_burningTickCount <= 0)
            {
                RemoveStatusEffect(StatusEffect.Burning);
            }
        }
    }

    /// <summary>
    /// Through ApplyStatusEffectRoutine, a duration of -1 keeps the freeze until a hit or other
    /// removal ends it.
    /// </summary>
    public void ApplyFreeze(float duration)
    {
        StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Freeze, duration));
    }

    public void ApplySuck()
    {
        // An immune enemy ignores the call entirely, so none of the side effects below happen.
        if (IsImmuneToEffect(StatusEffect.Suck))
        {
            return;
        }
        TriggerAnimation(AnimationTrigger.Hurt);
        ChangeLogicState(LogicState.Idle);

        // Hook for subclasses to prepare before the pull starts.
        CustomPrepareForSuck();

        StartCoroutine(ApplySuckRoutine());
    }

    public void ApplyStasis(float duration)
    {
        StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Stasis, duration));
    }

    protected virtual void CustomPrepareForSuck()
    {

    }

    private IEnumerator ApplySuckRoutine()
    {
        const float SUCK_TIME = 0.25f;
        const float END_DISTANCE = 2.0f;

        // If Suck is already active, the animation and Idle state above still apply but no second
        // pull starts.
        if (AddStatusEffect(StatusEffect.Suck))
        {
            float distanceToBeast = Vector2.Distance(transform.localPosition, GameManager.instance.activeBeastObject.transform.localPosition);
            // Speed comes from the full distance, yet the pull stops 2 units short, so the trip is
            // under 0.25 s: from 10 units away the speed is 40 and the 8 unit trip takes 0.2 s.
            float suckSpeed = distanceToBeast / SUCK_TIME;
            Vector2 moveTo = gameObject.GetPointAtDistanceFromBeast(END_DISTANCE, laneOffset);

            while ((Vector2)transform.localPosition != moveTo)
            {
                gameObject.MoveTowardsPosition(moveTo, Vector2.zero, suckSpeed);
                yield return null;
            }

            // Holds the enemy near the beast for 0.75 s before Suck ends; removing Suck changes no
            // logic state.
            yield return new WaitForSeconds(SUCK_TIME * 3.0f);
            
            RemoveStatusEffect(StatusEffect.Suck);
        }
    }

    public void ApplyLightweight(float duration)
    {
        StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Lightweight, duration));
    }

    public void ApplyHeavy(float duration)
    {
        StartCoroutine(ApplyStatusEffectRoutine(StatusEffect.Heavy, duration));
    }

    private IEnumerator ApplyStatusEffectRoutine(StatusEffect effect, float duration)
    {
        // Re-applying an effect that is already active does not extend it; the first timer still
        // removes it.
        if (AddStatusEffect(effect))
        {
            // -1 duration means it stays forever
            if (duration == -1)
            {
                yield break;
            }

            yield return new WaitForSeconds(duration);
            RemoveStatusEffect(effect);
        }
    }

    /// <summary>
    /// All grants immunity to every effect.
    /// </summary>
    public bool IsImmuneToEffect(StatusEffect effect)
    {
        return _statusImmunities.Contains(StatusEffect.All) ||
               _statusImmunities.Contains(effect);
    }

    public bool HasStatusEffect(StatusEffect effect)
    {
        return _currentStatusEffects.Contains(effect);
    }    

    public bool AddStatusEffect(StatusEffect effect)
    {
        // already has or effect is immune or none? bail
        if (HasStatusEffect(effect) || 
            IsImmuneToEffect(effect) ||
            effect == StatusEffect.None)
        {
            // A false return tells the caller nothing changed, so the timed routines skip their
            // removal.
            return false;
        }

        // Raised before the effect is in the list.
        if (onAddStatusEffect != null)
        {
            onAddStatusEffect(effect);
        }

        _currentStatusEffects.Add(effect);

        switch (effect)
        {
            // Freezing stops and hurts the enemy, places the ice gizmo at its pose on the High
            // loader, and clears any poison.
            case StatusEffect.Freeze:
                ChangeLogicState(LogicState.Idle);
                TriggerAnimation(AnimationTrigger.Hurt);
                _freezeGizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.FrozenIce);
                MapManager.instance.ParentObjectToLoader(_freezeGizmo, MapManager.MapLoader.High, transform.localPosition, transform.localRotation, true, false);

                // You can't be poisoned if you're frozen
                RemoveStatusEffect(StatusEffect.Poison);

                break;

            case StatusEffect.Fast:
                // A fixed 50% boost, so moveSpeed becomes 1.5 times the base.
                _moveFastPercent = 0.5f;
                break;

            // Slow has no case here; ApplySlowRoutine sets its percent after the add succeeds.
            case StatusEffect.Stasis:
                TriggerAnimation(AnimationTrigger.Idle);
                ChangeLogicState(LogicState.Idle);
                break;
        }

        // This needs the status effect bar, which exists only between OnEnable and OnDisable.
        _statusEffectBarScript.DrawIcons();

        return true;
    }

    public bool RemoveStatusEffect(StatusEffect effect)
    {
        // don't have it? bail
        if (!HasStatusEffect(effect) ||
            effect == StatusEffect.None)
        {
            // Returns false when the effect is absent, so removing twice is harmless.
            return false;
        }

        _currentStatusEffects.Remove(effect);

        switch (effect)
        {
            // Thawing always resumes walking, even when an attack state was active before the
            // freeze.
            case StatusEffect.Freeze:
                ChangeLogicState(LogicState.Moving);
                TriggerAnimation(AnimationTrigger.Move);
                ObjectPool.Recycle(_freezeGizmo);
                break;

            case StatusEffect.Slow:
                _moveSlowPercent = 0.0f;
                break;

            // Clearing all poison values means a later poison starts fresh rather than comparing
            // against old values.
            case StatusEffect.Poison:
                _poisonTickCount = 0;
                _poisonDamage = 0.0f;
                _poisonTickTime = 0;
                break;

            case StatusEffect.Burning:
                _burningDamage = 0.0f;
                _burningTickCount = 0;
                _burningTickTime = 0;
                break;

            case StatusEffect.Fast:
                _moveFastPercent = 0.0f;
                break;

            // Leaving Stasis resumes walking.
            case StatusEffect.Stasis:
                ChangeLogicState(LogicState.Moving);
                TriggerAnimation(AnimationTrigger.Move);
                break;
        }

        // the status effect bar may already have been recycled
        if (_statusEffectBarScript != null)
        {
            _statusEffectBarScript.DrawIcons();
        }

        return true;
    }
}
