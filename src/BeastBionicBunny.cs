/*
 * Defines a beast whose power shakes the map, spawns a steam blast gizmo at the beast and starts a
 * timed coroutine that raises the berserk, power-active and miss-prevention flags. After
 * Power_Duration seconds the coroutine returns the beast to idle and clears berserk and power,
 * then clears miss prevention a further Power_Miss_Buffer later. The animation frame event
 * FrameEventPower1 spawns the berserk weapon at this beast's weapon loader.
 */
using UnityEngine;
using System.Collections;

public class BeastBionicBunny : Beast
{
	public WeaponManager.BeastWeaponType berserkWeaponType;
	/// <summary>
	/// The coroutine waits on this constant, and InitStats sets powerDuration from it.
	/// </summary>
	public const float Power_Duration = 5f;
	/// <summary>
	/// Miss prevention outlasts berserk by this many seconds, so with these values it stays on
	/// until 5.2 seconds after the power starts.
	/// </summary>
	public const float Power_Miss_Buffer = 0.20f;

	protected override void InitStats()
	{
		maxHealth = 4;
		startingDamage = 100f;
		basePowerCooldown = 20f;
		powerDuration = Power_Duration;
		knockback = 2f;
	}

    public override BeastManager.BeastType beastType
    {
        get
        {
            return BeastManager.BeastType.BionicBunny;
        }
    }

	protected override void BeastPower ()
	{
		base.BeastPower ();

		MapManager.instance.Shake(1f, 0.75f, 0.45f);

		GameObject beastWeapon = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.SteamBlast);
		MapManager.instance.ParentObjectToLoaderAtBeast(beastWeapon, MapManager.MapLoader.Gizmo);

		StartCoroutine(BeastPowerDurationRoutine());
	}

	public override void FrameEventPower1()
	{
		base.FrameEventPower1();

		//Spawn Berserk Weapon Animation/Graphic above character
		GameObject beastWeapon = WeaponManager.instance.CreateBeastWeapon(berserkWeaponType);
		// The weapon loader's world position is converted into the map's weapon loader space, so
		// the weapon appears at this beast's mount with the beast's rotation.
		Vector3 localPosition = EpicUtils.ConvertWorldPositionToLocal(weaponLoader.transform.position, MapManager.instance.loaderWeapon.transform);
		MapManager.instance.ParentObjectToLoader(beastWeapon, MapManager.MapLoader.Weapon, localPosition, transform.localRotation);

		Animator anim = beastWeapon.GetComponent<Animator>();
		// The trigger is set only when an Animator exists, but CustomSpawnLogic runs every time.
		if (anim != null) { anim.SetTrigger("Fire"); }
		beastWeapon.GetComponent<BeastWeapon>().CustomSpawnLogic();
	}

	IEnumerator BeastPowerDurationRoutine()
	{
		isBerserk = true;
		isMissPreventActive = true;
		isPowerActive = true;

		yield return new WaitForSeconds(Power_Duration);

		TriggerAnimation(AnimationTrigger.Idle);
		isBerserk = false;
		isPowerActive = false;

		yield return new WaitForSeconds(Power_Miss_Buffer);

		isMissPreventActive = false;
	}
}
