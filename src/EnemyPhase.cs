/*
 * Enemy that spawns half-transparent with its collider off and moves to a point on the far side of
 * the beast, attackRange units past it. There it becomes solid, turns its collider back on and
 * faces the beast before waiting to attack. hasReappeared makes the reappear step run once per
 * spawn, while the switch to WaitingToAttack repeats on every Move call made at the target.
 */
using UnityEngine;

public class EnemyPhase : Enemy
{
    private bool hasReappeared = false;
    private Vector2 _moveTo = new Vector2();
    private Color _faded = new Color(1, 1, 1, 0.5f);
    private Color _solid = new Color(1, 1, 1, 1);

    protected override void InitStats()
    {
        scrapValue = 30;
        maxHealth = 200;
        attackDelay = 0.5f;
        attackRange = 3.1f;
        moveSpeed = 10;
        startDepth = Depth.GroundHigh;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        gameObject.GetComponentInChildren<Renderer>().material.color = _faded;
        // With the collider off it has no collisions while it passes the beast.
        gameObject.GetComponent<Collider2D>().enabled = false;

        hasReappeared = false;
        // The target is 3.1 units past the beast on this enemy's lane.
        _moveTo = gameObject.GetPointOnOtherSideOfBeast(attackRange, laneOffset);
    }

    protected override void Move()
    {
        gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, moveSpeed);

        if ((Vector2)transform.localPosition == _moveTo)
        {
            if (!hasReappeared)
            {
                gameObject.GetComponent<Collider2D>().enabled = true;
                gameObject.GetComponentInChildren<Renderer>().material.color = _solid;
                gameObject.FaceBeast(laneOffset);
                hasReappeared = true;
            }

            ChangeLogicState(LogicState.WaitingToAttack);
            TriggerAnimation(AnimationTrigger.Idle);
        }
    }
}
