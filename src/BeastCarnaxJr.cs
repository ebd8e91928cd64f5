/*
 * Defines a beast whose power grants beam charges instead of a timed effect. BeastPower spawns an
 * aura gizmo, updates the power button mask and sets four charges. While charges remain,
 * StartAttack plays the power attack animation instead of the normal attack, and that animation's
 * FrameEventPower2 event fires a beam costing one charge. When the last charge is spent
 * isPowerActive clears, and the end-of-timeline events choose PowerIdle or Idle from the remaining
 * charges.
 */
using UnityEngine;

public class BeastCarnaxJr : Beast
{
	[Header("Carnax")]
	public AudioClip beamClip;
	const int Power_Charges_Per_Use = 4;
	const float Beam_Damage_Multiplier = 3.5f;
	/// <summary>
	/// Remaining beams; zero outside the power and reset in OnEnable so a re-enabled beast keeps no
	/// leftover charges.
	/// </summary>
	int _powerCharges;

	protected override void InitStats()
	{
		maxHealth = 4;
		startingDamage = 100f;
		basePowerCooldown = 20f;
		powerDuration = 3.25f;
		knockback = 2f;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		_powerCharges = 0;
	}

    public override BeastManager.BeastType beastType
    {
        get
        {
            return BeastManager.BeastType.CarnaxJr;
        }
    }

	protected override void BeastPower()
	{
		base.BeastPower();
		isPowerActive = true;
		// The mask is updated before charges are refilled, so it is given the count this use
		// grants.
		BattleControlsUIManager.instance.UpdateBeastPowerButtonMask(1f, Power_Charges_Per_Use);

		GameObject beastWeapon = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.CarnaxJrAura);
		MapManager.instance.ParentObjectToLoaderAtBeast(beastWeapon, MapManager.MapLoader.Gizmo);

		_powerCharges = Power_Charges_Per_Use;
	}

	public override void FrameEventPower2()
	{
		// Firing only with charges left keeps the count from going below zero.
		if(_powerCharges > 0) { CreateBeam(); }
	}

	public override void FrameEventPowerAttackEndOfTimeLine()
	{
		// This runs after the beam's decrement, so after the fourth beam (4 down to 0) the beast
		// goes to Idle, not PowerIdle.
		if(_powerCharges > 0) {
			TriggerAnimation(AnimationTrigger.PowerIdle);
		} else {
			TriggerAnimation(AnimationTrigger.Idle);
		}
	}

	protected override void StartAttack()
	{
		if(_powerCharges > 0) { 
			TriggerAnimation(AnimationTrigger.PowerAttack);
		} else {
			base.StartAttack();
		}
	}



	void CreateBeam()
	{
		ReducePowerCharges();

		GameObject beastWeapon = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.CarnaxJrBeam);
		Vector2 localPosition = MapManager.instance.GetSpawnLocalPosition(currentlyFacingSpawner);
		// The beam spawns at the faced spawner in the Highest loader, then is moved 0.4 units from
		// the beast and turned away from it.
		MapManager.instance.ParentObjectToLoader(beastWeapon, MapManager.MapLoader.Highest, localPosition, Quaternion.identity);

		beastWeapon.PlaceAtDistanceFromBeast(0.4f, Vector2.zero);
		beastWeapon.FaceAwayFromBeast(Vector2.zero);

		GizmoCarnaxJrBeam gizmoCarnax = beastWeapon.GetComponent<GizmoCarnaxJrBeam>();
		// If damage is 100, each beam gets 350.
		gizmoCarnax.Init(damage * Beam_Damage_Multiplier);
		AudioManager.instance.PlaySound(beamClip, 0.8f, 1f, 0.8f, 1.2f);
	}

	void ReducePowerCharges()
	{
		_powerCharges -= 1;
		if(_powerCharges <= 0) { isPowerActive = false;}
	}

	public override void FrameEventPowerEndOfTimeline()
	{
		// Ending the activation in PowerIdle lets the charged attacks follow.
		TriggerAnimation(AnimationTrigger.PowerIdle);
	}

}
