/*
 * Bomb that circles the beast counter-clockwise at distance 8 and speed 12 each frame. On touching
 * an enemy, or a weapon flagged destroyOnWeaponCollide, it deals its mutation damage and recycles
 * itself through ObjectPool.
 */
using UnityEngine;

public class GizmoOrbiterBomb : Gizmo {

	private const float Move_Speed = 12f;
	private const float Orbit_Distance = 8f;
	private const float Knockback = 1.5f;
	private const bool Counter_Clockwise = true;

	private Animator _animator;

	protected override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		// Assigned after base.OnEnable, so this value stands on every enable even if the base sets
		// the field there.
		doesDestroySelfOnSpecial = true;
	}

	protected override void Update() {
		bool isOrbiting = false;
		gameObject.RotateAroundBeast(Move_Speed, Counter_Clockwise, Orbit_Distance, false, false, out isOrbiting);
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		_animator.SetTrigger("Fire");
		AudioClip _clip = AudioManager.instance.explodeClip;
		float critChance = GameManager.instance.activeBeastClass.critChance;
		enemy.TakeDamage(GetDamage(), Knockback, critChance, true, false, true, true, false, _clip, _clip);
		ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.BombExplode, gameObject, MapManager.MapLoader.High);
		ObjectPool.Recycle(gameObject);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		// Weapons without destroyOnWeaponCollide are left untouched, and the bomb survives.
		if (enemyWeapon.destroyOnWeaponCollide) {
			enemyWeapon.GetHit(GetDamage());
			ObjectPool.Recycle(gameObject);
		}
	}

	/// <summary>
	/// Sums the OrbiterBombDamage and OrbiterMasteryDamage totals at hit time, e.g. 6 + 2 gives 8,
	/// so upgrades apply at once.
	/// </summary>
	private float GetDamage() {
		var _beastScript = GameManager.instance.activeBeastClass;
		float damage = _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterBombDamage);
		damage += _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
		return damage;
	}
}
