/*
 * Small enemy that starts idle. When FlyBackwards is called, it flies away from the beast by a
 * random extra 2 to 6 units, faces the beast, waits 0.7 seconds and then starts moving.
 * parentLaneOffset is filled in by whatever spawns it; InitStats sets it to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMiniSpawn : Enemy
{
    private const float Fly_Speed = 20;

    public Vector2 parentLaneOffset;

    protected override void InitStats()
    {
        scrapValue = 2;
        maxHealth = 125;
        attackDelay = 0.2f;
        moveSpeed = 7;
        startDepth = Depth.GroundHigh;
        _startingLogicState = LogicState.Idle;
        _startingAnimation = AnimationTrigger.Idle;
        parentLaneOffset = Vector2.zero;
    }

    public void FlyBackwards()
    {
        StartCoroutine(FlyBackwardsRoutine());
    }

    private IEnumerator FlyBackwardsRoutine()
    {
        float distanceFromBeast = Vector2.Distance(transform.localPosition, MapManager.instance.beastLocalPosition);
        float distanceVariance = EpicRandom.Range(2f, 6f);
        // The target is found on the parent's lane and then shifted from the parent's offset to
        // this enemy's own offset; for example, a point 9 units out on the parent lane is moved by
        // laneOffset minus parentLaneOffset.
        Vector2 moveTo2D = gameObject.GetPointAtDistanceFromBeast(distanceFromBeast + distanceVariance, parentLaneOffset) - parentLaneOffset + laneOffset;

        // The loop ends only on exact equality, so it depends on MoveTowardsPosition landing
        // exactly on moveTo.
        while ((Vector2)transform.localPosition != moveTo2D)
        {
            gameObject.MoveTowardsPosition(moveTo2D, Vector2.zero, Fly_Speed);

            yield return null;
        }

        gameObject.FaceBeast(laneOffset);

        yield return new WaitForSeconds(0.7f);

        ChangeLogicState(LogicState.Moving);
        TriggerAnimation(AnimationTrigger.Move);
    }
}
