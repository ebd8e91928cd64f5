/*
 * Enemy that charges through the beast to a point 8 units past it when its weapon frame event
 * fires, and ignores knockback until the charge finishes. FrameEventCreateWeapon sets the ignore
 * flag, stops any knockback coroutine and starts the charge coroutine. The coroutine moves to the
 * target, waits, faces the beast, and resumes moving unless it is frozen or in stasis, then clears
 * the flag. CustomPrepareForSuck also stops the charge and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLance : Enemy
{
    private const float Charge_Speed = 30;
    private const float Charge_Distance = 8;

    private bool _ignoreKnockback;
    private IEnumerator _chargeThroughBeastRoutineReference;

    protected override void InitStats()
    {
        scrapValue = 25;
        maxHealth = 275;
        attackDelay = 0.1f;
        attackRate = 5;
        attackRange = 3.5f;
        moveSpeed = 10;
        startDepth = Depth.GroundHigh;
    }

    public override void DoSpawnActions()
    {
        base.DoSpawnActions();

        _ignoreKnockback = false;
    }

    public override void FrameEventCreateWeapon()
    {
        _ignoreKnockback = true;

        base.FrameEventCreateWeapon();

        // Stops a running knockback coroutine so that it does not run alongside the charge
        // movement.
        if (_knockbackRoutineReference != null) { StopCoroutine(_knockbackRoutineReference); }
        // The reference is kept so CustomPrepareForSuck can stop this exact coroutine later.
        _chargeThroughBeastRoutineReference = ChargeThroughBeastRoutine();
        StartCoroutine(_chargeThroughBeastRoutineReference);
    }

    private IEnumerator ChargeThroughBeastRoutine()
    {
        Vector2 moveTo = gameObject.GetPointOnOtherSideOfBeast(Charge_Distance, laneOffset);

        // The loop ends only on exact equality, so it depends on MoveTowardsPosition finishing
        // exactly on the target.
        while ((Vector2)gameObject.transform.localPosition != moveTo)
        {
            gameObject.MoveTowardsPosition(moveTo, Vector2.zero, Charge_Speed);

            yield return null;
        }

        yield return new WaitForSeconds(0.4f);

        gameObject.FaceBeast(laneOffset);
        ChangeLogicState(LogicState.Idle);

        yield return new WaitForSeconds(0.35f);

        // If freeze or stasis took hold during the charge, it stays idle instead of resuming
        // movement.
        if (!HasStatusEffect(StatusEffect.Stasis) && !HasStatusEffect(StatusEffect.Freeze))
        {
            ChangeLogicState(LogicState.Moving);
            TriggerAnimation(AnimationTrigger.Move);
        }

        // The flag is cleared only here, at the very end, so knockback stays off through both
        // waits.
        ChargeComplete();
    }

    private void ChargeComplete()
    {
        _ignoreKnockback = false;
    }

    protected override void CustomPrepareForSuck()
    {
        base.CustomPrepareForSuck();

        if (_chargeThroughBeastRoutineReference != null) { StopCoroutine(_chargeThroughBeastRoutineReference); }

        ChargeComplete();
    }

    public override void TakeDamage(float damage, float knockback, float critChanceWholeNumber, bool canShake, bool canPause, bool showDamagePopup, bool canCreateHitParticle, bool onlyPlaySoundOnDeath, AudioClip hitClip, AudioClip critClip)
    {
        // During a charge, hits still deal their damage, but their knockback is zeroed.
        if (_ignoreKnockback) { knockback = 0; }

        base.TakeDamage(damage, knockback, critChanceWholeNumber, canShake, canPause, showDamagePopup, canCreateHitParticle, onlyPlaySoundOnDeath, hitClip, critClip);
    }
}
