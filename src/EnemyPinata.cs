/*
 * Bonus enemy that appears at the top spawner and moves to 4 units from the beast. It circles the
 * beast until it has crossed 8 lanes, then flies back to the top spawner and dies there. It deals
 * no damage and has a knockback multiplier of 0. Each hit gives 15 scrap at most once every 0.25
 * seconds, and Update counts that cooldown down.
 */
using UnityEngine;

public class EnemyPinata : Enemy
{
    private int Score_Per_Hit = 15;
    private float Orbit_Distance = 4;
    private float Lane_Passes_Until_Leaves = 8;
    private float Score_Cooldown = 0.25f;

    private Vector2 _moveTo2D;
    private int _lanePasses;
    private bool _hasStartedOrbit = false;
    private bool _hasFinishedOrbit = false;
    private bool _isCounterClockwise;

    private float _currentScoreCooldown;

    protected override void InitStats()
    {
        // Health grows by 1 per wave: wave 10 gives 3000 + (500 + 10) = 3510.
        maxHealth = 3000 + (500 + WaveManager.instance.currentWave);
        moveSpeed = 7;
        attackRange = 0;
        scrapValue = 5000;
        knockbackMultiplier = 0;
        startDepth = Depth.GroundHigh;
        attackDamage = 0;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        // It is moved from its normal spawn position to the top spawner and faces the beast with
        // no lane offset.
        gameObject.transform.localPosition = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
        gameObject.FaceBeast(Vector2.zero);
        _moveTo2D = gameObject.GetPointAtDistanceFromBeast(Orbit_Distance, laneOffset);
        _lanePasses = 0;
        _hasStartedOrbit = false;
        _hasFinishedOrbit = false;
        _isCounterClockwise = EpicRandom.Range(1, 2) == 1;
        _currentScoreCooldown = 0;
    }
    
    protected override void Update()
    {
        base.Update();

        // Counted down every frame whatever the logic state, so the scrap cooldown also runs out
        // while it is not moving.
        if (_currentScoreCooldown > 0) { _currentScoreCooldown -= Time.deltaTime; }
    }

    protected override void Move()
    {   
        // Moves into safe range
        if (!_hasStartedOrbit)
        {
            gameObject.MoveTowardsPosition(_moveTo2D, Vector2.zero, moveSpeed);

            if ((Vector2)transform.localPosition == _moveTo2D)
            {
                _hasStartedOrbit = true;
            }
        }
        // Loops map until _lanePasses reaches Lane_Passes_Until_Leaves
        else if (!_hasFinishedOrbit)
        {
            gameObject.RotateAroundBeast(moveSpeed, _isCounterClockwise, Orbit_Distance, false, false, out bool hasIntersected);

            if(hasIntersected)
            {
                // Each lane crossing reported by RotateAroundBeast counts as one pass; the 8th
                // pass switches it to leaving.
                _lanePasses++;

                if(_lanePasses >= Lane_Passes_Until_Leaves)
                {
                    _hasFinishedOrbit = true;
                    _moveTo2D = MapManager.instance.GetSpawnLocalPosition(MapManager.Spawner.Top);
                    // It faces the top spawner before flying off toward it.
                    gameObject.FacePosition(_moveTo2D, Vector2.zero);
                }
            }
        }
        // Flies up screen then self destructs
        else
        {
            gameObject.MoveTowardsPosition(_moveTo2D, Vector2.zero, moveSpeed);

            if((Vector2)transform.localPosition == _moveTo2D)
            {
                // Reaching the top spawner removes it through Die(false) instead of waiting to be
                // killed.
                Die(false);
            }
        }
    }

    public override void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake, bool canPause, bool showDamagePopup, bool canCreateHitParticle, bool onlyPlaySoundOnDeath, AudioClip hitClip, AudioClip critClip)
    {
        // Scrap is paid only when the cooldown has run out; with hits 0.1 seconds apart, only
        // every third hit pays.
        if(_currentScoreCooldown <= 0)
        {
            GameManager.instance.activeBeastClass.IncreaseScrap(Score_Per_Hit);
            PopupUIManager.instance.CreateScrapPopup(Score_Per_Hit, transform.position);
            _currentScoreCooldown = Score_Cooldown;
        }

        // canPause and onlyPlaySoundOnDeath are forced to false on every hit, whatever the caller
        // passed.
        base.TakeDamage(damage, knockback, critChanceWholeNumber, canShake, false, showDamagePopup, canCreateHitParticle, false, hitClip, critClip);
    }
}
