/*
 * Enemy with 1 health and no attack damage that walks toward the beast, pauses once, then turns
 * and walks back to its spawner and dies there. If the beast kills it, the beast is healed by one,
 * or by two with the DoubleHealthGains mutation. Move is a chain of states checked in order: a
 * running pause timer, first entry within 9.5 units, reaching attack range, walking in, arrival
 * back at the spawn, and walking out.
 */
using UnityEngine;

public class EnemyHealth : Enemy
{
    private const float Pause_Distance = 9.5f;
    private const float Duration_Pause_Seconds = 1;

    private bool _hasPaused;
    private float _currentPauseTime;
    private bool _isWalkingToBeast = true;

    protected override void InitStats()
    {
        maxHealth = 1;
        moveSpeed = 16;
        attackRange = 3;
        scrapValue = 10;
        startDepth = Depth.GroundHigh;
        attackDamage = 0;
        _isWalkingToBeast = true;
        _hasPaused = false;
        _currentPauseTime = 0;
        ChangeLogicState(LogicState.Moving);
    }

    public override void DoSpawnActions()
    {
        AddStatusEffect(StatusEffect.HealthBot);
    }

    protected override void Move()
    {
        float distance = Vector2.Distance(transform.localPosition, MapManager.instance.beastLocalPosition);

        // A running pause takes priority over everything else; when it expires the move animation
        // restarts, and movement resumes on the next call.
        if (_currentPauseTime > 0)
        {
            _currentPauseTime -= Time.deltaTime;
            if (_currentPauseTime <= 0)
            {
                TriggerAnimation(AnimationTrigger.Move);
            }
        }
        else if (distance < Pause_Distance && !_hasPaused)
        {
            // The pause happens only once, because _hasPaused stays true until InitStats clears
            // it; for example, first crossing within 9.5 units stops it for 1 second.
            _currentPauseTime = Duration_Pause_Seconds;
            TriggerAnimation(AnimationTrigger.Idle);
            _hasPaused = true;
        }
        else if (IsInAttackRange() && _isWalkingToBeast)
        {
            // Reaching attack range ends the walk in for good and turns it away from the beast, so
            // later calls take the return branches.
            _isWalkingToBeast = false;
            gameObject.FaceAwayFromBeast(laneOffset);
        }
        else if(_isWalkingToBeast)
        {
            MoveTowardsBeast();
        }
        else if (Vector2.Distance(transform.localPosition, MapManager.instance.GetSpawnLocalPosition(spawner)) < 0.25f + Mathf.Abs(laneOffset.x))
        {
            // The arrival tolerance grows with the lane offset: with laneOffset.x of 1 it counts
            // as home within 1.25 units of the spawn point.
            Die(false);
        }
        else
        {
            gameObject.MoveTowardsPosition(MapManager.instance.GetSpawnLocalPosition(spawner), laneOffset, moveSpeed);
        }
    }

    protected override void Die(bool killedByBeast = true)
    {
        if (killedByBeast)
        {
            int healthToIncrease = 1;
            // Any nonzero total of the DoubleHealthGains mutation doubles the heal from 1 to 2.
            if (GameManager.instance.activeBeastClass.GetTotalMutationValue(Mutation.BehaviorType.DoubleHealthGains) > 0) { healthToIncrease = 2; }

            GameManager.instance.activeBeastClass.health += healthToIncrease;
            ParticleManager.instance.CreateParticle(ParticleManager.ParticleType.Hearts, transform.localPosition, 0, MapManager.MapLoader.High);
        }

        base.Die(killedByBeast);
    }
}
