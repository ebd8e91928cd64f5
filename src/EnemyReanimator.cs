/*
 * Enemy that answers its first knockback with a fake death. Once any freeze or stasis has ended,
 * it turns its collider off and idles through a 1-second death animation and a 0.6-second revive
 * animation. It then turns the collider back on and, 0.15 seconds later, resumes moving unless it
 * is frozen or in stasis. Later knockbacks use the base behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyReanimator : Enemy
{
    private const float Duration_Fake_Death_Seconds = 1;
    private const float Duration_Reanimate_Seconds = 0.6f;
    private const float Duration_Walk_Pause = 0.15f;

    private bool _hasReanimated;

    protected override void InitStats()
    {
        maxHealth = 400;
        moveSpeed = 5.5f;
        scrapValue = 15;
        attackDelay = 0.3f;
        knockbackMultiplier = 0.8f;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _hasReanimated = false;
        // The collider is switched on again at spawn in case the last life ended during the fake
        // death.
        GetComponent<Collider2D>().enabled = true;
    }

    protected override void CustomPostKnockbackAction()
    {
        // Only the first knockback after spawn takes the fake-death path, and base knockback
        // handling is skipped for it.
        if(!_hasReanimated)
        {
            _hasReanimated = true;
            StartCoroutine(DieAndReanimateRoutine());
        }
        else
        {
            base.CustomPostKnockbackAction();
        }
    }

    private IEnumerator DieAndReanimateRoutine()
    {
        // Freeze and stasis are waited out first, checked once per frame.
        while(HasStatusEffect(StatusEffect.Freeze) || HasStatusEffect(StatusEffect.Stasis))
        {
            yield return null;
        }

        GetComponent<Collider2D>().enabled = false;
        ChangeLogicState(LogicState.Idle);
        TriggerAnimation(AnimationTrigger.CustomState);

        yield return new WaitForSeconds(Duration_Fake_Death_Seconds);

        TriggerAnimation(AnimationTrigger.CustomState2);

        yield return new WaitForSeconds(Duration_Reanimate_Seconds);

        GetComponent<Collider2D>().enabled = true;

        yield return new WaitForSeconds(Duration_Walk_Pause);

        // A freeze or stasis applied during the animation leaves it idle instead of walking.
        if (!HasStatusEffect(StatusEffect.Freeze) && !HasStatusEffect(StatusEffect.Stasis))
        {
            ChangeLogicState(LogicState.Moving);
            TriggerAnimation(AnimationTrigger.Move);
        }
    }
}
