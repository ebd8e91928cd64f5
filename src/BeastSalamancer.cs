/*
 * Defines a beast whose power spawns a fire aura dealing four times its current damage, keeps
 * isPowerActive set for powerDuration seconds, then recycles the aura to the object pool. Death
 * also triggers a separate tail animator.
 */
using UnityEngine;
using System.Collections;

public class BeastSalamancer : Beast
{
	public Animator tailAnimator;

	protected override void InitStats()
	{
		maxHealth = 5;
		startingDamage = 80f;
		basePowerCooldown = 15f;
		powerDuration = 4f;
		knockback = 1.35f;
	}


    public override BeastManager.BeastType beastType
    {
        get
        {
            return BeastManager.BeastType.Salamancer;
        }
    }

	protected override void BeastPower()
	{
		base.BeastPower();
		MapManager.instance.Shake(1f, 0.75f, 0.45f);

		// With damage 80 this is 320.
		float powerDamage = damage * 4f;

		GameObject beastWeapon = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.FireAura);
		MapManager.instance.ParentObjectToLoaderAtBeast(beastWeapon, MapManager.MapLoader.Gizmo);
		beastWeapon.GetComponent<GizmoFireAura>().Init(powerDamage, 0.66f);

		isPowerActive = true;
		StartCoroutine(DelayedDestroyPowerGizmo(beastWeapon));
	}

	IEnumerator DelayedDestroyPowerGizmo(GameObject gizmo)
	{
		// Waits 4 seconds with the value set in InitStats.
		yield return new WaitForSeconds(powerDuration);
		isPowerActive = false;
		ObjectPool.Recycle(gizmo);
	}

	protected override void Die()
	{
		base.Die();
		tailAnimator.SetTrigger("Death");
	}

}
