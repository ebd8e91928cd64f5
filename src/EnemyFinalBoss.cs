using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss of the final wave. Its body shrugs off direct hits: it only takes damage while
/// canTemporarilyTakeDamage is raised, which its claw (when struck) and its reflected missiles do
/// around their own hits. After an intro it hovers in its lane and runs one behaviour after another
/// until it dies or the beast does.
/// </summary>
public class EnemyFinalBoss : Enemy
{
    public enum Behavior
    {
        TrackingMissiles,
        StraightMissiles,
        ReflectMissile,
        SpawnEnemies,
        Decoys,
        ClawSwipe
    }

    private const float Hover_Distance = 8f;
    private const float Claw_Distance = 3.5f;
    private const float Claw_Speed = 12f;
    private const float Claw_Duration = 1.2f;
    private const float Intro_Delay = 2f;
    private const float Behavior_Delay = 1.5f;
    private const float Missile_Delay = 0.4f;
    private const int Tracking_Missile_Count = 3;
    private const int Straight_Missile_Count = 3;
    private const int Chopper_Count = 2;
    private const int Decoy_Count = 3;

    [Header("Boss Weapons")]
    public WeaponManager.EnemyWeaponType trackingMissileType = WeaponManager.EnemyWeaponType.TrackingMissile;
    public WeaponManager.EnemyWeaponType reflectMissileType = WeaponManager.EnemyWeaponType.ReflectMissile;
    public WeaponManager.EnemyWeaponType straightMissileType = WeaponManager.EnemyWeaponType.StraightMissile;

    /// <summary>
    /// Raised only around a claw or reflected-missile hit; any other hit lands with no damage.
    /// </summary>
    public bool canTemporarilyTakeDamage { get; set; }

    protected override void InitStats()
    {
        maxHealth = 3000f;
        moveSpeed = 3f;
        scrapValue = 1000;
        attackDamage = 1;

        // The boss moves only through its own routine, never by knockback or status effects.
        knockbackMultiplier = 0f;
        doesIgnoreOffset = true;
        startDepth = Depth.AirHigher;
        _startingLogicState = LogicState.Idle;
        _startingAnimation = AnimationTrigger.Idle;
        _statusImmunities = new List<StatusEffect>()
        {
            StatusEffect.All
        };

        canTemporarilyTakeDamage = false;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        StartCoroutine(BossRoutine());
    }

    /// <summary>
    /// Hits outside the vulnerable window still play out (sound, particle, shake) but deal no damage
    /// and no knockback.
    /// </summary>
    public override void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake, bool canPause, bool showDamagePopup, bool canCreateHitParticle, bool onlyPlaySoundOnDeath = false, AudioClip hitClip = null, AudioClip critClip = null)
    {
        if (!canTemporarilyTakeDamage)
        {
            damage = 0;
            knockback = 0;
        }

        base.TakeDamage(damage, knockback, critChanceWholeNumber, canShake, canPause, showDamagePopup, canCreateHitParticle, onlyPlaySoundOnDeath, hitClip, critClip);
    }

    //
    // Routines
    //

    /// <summary>
    /// The intro walks in from the spawner and holds while the boss health bar slides in; skipping
    /// it places the boss at once. The loop ends when the boss or the beast dies.
    /// </summary>
    private IEnumerator BossRoutine()
    {
        if (EpicDebug.Skip_Boss_Intro)
        {
            gameObject.PlaceAtDistanceFromBeast(Hover_Distance, laneOffset);
        }
        else
        {
            yield return StartCoroutine(MoveToDistanceRoutine(Hover_Distance, moveSpeed));
            yield return new WaitForSeconds(Intro_Delay);
        }

        AudioManager.instance.PlayBossMusic();

        while (health > 0 && GameManager.instance.isActiveBeastAlive)
        {
            yield return new WaitForSeconds(Behavior_Delay);
            yield return StartCoroutine(DoBehaviorRoutine(ChooseBehavior()));
        }
    }

    /// <summary>
    /// A random pick from EpicDebug.Boss_Behaviors when set, else from all behaviours. Decoys are
    /// left out below Insane, the only difficulty that pools them.
    /// </summary>
    private Behavior ChooseBehavior()
    {
        if (EpicDebug.Boss_Behaviors != null)
        {
            return EpicRandom.GetRandomElementOfList(EpicDebug.Boss_Behaviors);
        }

        List<Behavior> excluded = new List<Behavior>();
        if (GameManager.instance.currentDifficulty != Constants.Difficulty.Insane)
        {
            excluded.Add(Behavior.Decoys);
        }

        return EpicRandom.GetRandomEnum<Behavior>(excluded);
    }

    private IEnumerator DoBehaviorRoutine(Behavior behavior)
    {
        switch (behavior)
        {
            case Behavior.TrackingMissiles:
                yield return StartCoroutine(FireMissilesRoutine(trackingMissileType, Tracking_Missile_Count));
                break;

            case Behavior.StraightMissiles:
                yield return StartCoroutine(FireMissilesRoutine(straightMissileType, Straight_Missile_Count));
                break;

            case Behavior.ReflectMissile:
                yield return StartCoroutine(FireMissilesRoutine(reflectMissileType, 1));
                break;

            case Behavior.SpawnEnemies:
                SpawnEnemies();
                break;

            case Behavior.Decoys:
                SpawnDecoys();
                break;

            case Behavior.ClawSwipe:
                yield return StartCoroutine(ClawSwipeRoutine());
                break;
        }
    }

    private IEnumerator FireMissilesRoutine(WeaponManager.EnemyWeaponType missileType, int missileCount)
    {
        TriggerAnimation(AnimationTrigger.Attack);

        for (int i = 0; i < missileCount; i++)
        {
            GameObject missile = CreateWeapon(missileType, weaponLoader);
            // Read only by tracking missiles, which circle either way as the Rocket upgrade's do.
            missile.GetComponent<EnemyWeapon>().isCounterClockwise = (EpicRandom.Range(0, 1) == 1);

            yield return new WaitForSeconds(Missile_Delay);
        }

        TriggerAnimation(AnimationTrigger.Idle);
    }

    /// <summary>
    /// Manual spawns, so the wave only ends once they are dead too.
    /// </summary>
    private void SpawnEnemies()
    {
        TriggerAnimation(AnimationTrigger.CustomState);

        WaveManager.instance.SpawnEnemy(EpicRandom.GetRandomElementOfList(EnemyManager.instance.GetBossSpawnPool()), null, false, true);

        for (int i = 0; i < Chopper_Count; i++)
        {
            WaveManager.instance.SpawnEnemy(EnemyManager.EnemyType.Chopper, null, false, true);
        }
    }

    /// <summary>
    /// One decoy in each of the other three lanes, facing the beast, as EnemyDecoy places its own.
    /// </summary>
    private void SpawnDecoys()
    {
        TriggerAnimation(AnimationTrigger.CustomState2);

        MapManager.Spawner decoySpawner = spawner;
        for (int i = 0; i < Decoy_Count; i++)
        {
            decoySpawner = MapManager.instance.GetNextLaneSpawner(decoySpawner);

            GameObject decoy = CreateWeapon(WeaponManager.EnemyWeaponType.FinalBossDecoy, weaponLoader);
            decoy.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(decoySpawner);
            decoy.FaceBeast(Vector2.zero);
        }
    }

    /// <summary>
    /// Lunges in, holds the claw out for Claw_Duration, then pulls back. A beast weapon striking the
    /// claw damages the boss; the claw touching the beast hurts it.
    /// </summary>
    private IEnumerator ClawSwipeRoutine()
    {
        yield return StartCoroutine(MoveToDistanceRoutine(Claw_Distance, Claw_Speed));

        TriggerAnimation(AnimationTrigger.Attack);
        GameObject claw = CreateWeapon(WeaponManager.EnemyWeaponType.BossClaw, weaponLoader, true);

        yield return new WaitForSeconds(Claw_Duration);

        // The claw may already be gone, recycled by a hit on it or on the beast.
        if (claw.activeSelf)
        {
            ObjectPool.Recycle(claw);
        }

        yield return StartCoroutine(MoveToDistanceRoutine(Hover_Distance, moveSpeed));
    }

    /// <summary>
    /// Moves along the boss's lane to the given distance from the beast.
    /// </summary>
    private IEnumerator MoveToDistanceRoutine(float distanceFromBeast, float speed)
    {
        Vector2 moveTo = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast, laneOffset);

        TriggerAnimation(AnimationTrigger.Move);

        while ((Vector2)transform.localPosition != moveTo)
        {
            gameObject.MoveTowardsPosition(moveTo, Vector2.zero, speed);
            yield return null;
        }

        TriggerAnimation(AnimationTrigger.Idle);
    }
}
