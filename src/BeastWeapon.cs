using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapons are pooled and reused, so per-use state is reset in OnEnable rather than in a
/// constructor.
/// </summary>
public abstract class BeastWeapon : MonoBehaviour {

	#region Public Data Members
	/// <summary>
	/// Whether or not this BeastWeapon destroys itself when it contacts an enemy.
	/// </summary>
	public bool destroyOnContact;
	/// <summary>
	/// The amount of time this weapon remains in play before destroying itself (only used if destroyOnContact is true).
	/// </summary>
	public float destroyDelay;
	/// <summary>
	/// The particle's explosion created on destroy (only used if destroyOnContact is true).
	/// </summary>
	public ParticleManager.ParticleType destroyParticleType;
	#endregion

	#region Properties
	/// <summary>
	/// Whether or not this weapon already got a successful hit on an enemy.
	/// </summary>
	protected bool didWeaponHit {
		get;
		private set;
	}
	/// <summary>
	/// Whether or not this is the first enemy the BeastWeapon is hitting.
	/// </summary>
	protected bool isFirstEnemyHit {
		get;
		private set;
	}

	/// <summary>
	/// Total amount of damage this weapon does (damage plus all mutation bonuses).
	/// </summary>
	public float weaponDamage {
		// Read at hit time, so mutation changes apply immediately. Example: damage 100 plus an
		// IncreaseWeaponDamage total of 20 gives 120.
		get {
			var beast = GameManager.instance.activeBeastClass;
			return beast.damage + beast.GetTotalMutationValue(Mutation.BehaviorType.IncreaseWeaponDamage);
		}
	}

	#endregion
	// keeps track of whether or not attack is completed
	protected bool _attackComplete;
	protected virtual void Awake() {
		// This only warns. Without destroyOnContact, destroyDelay is never read.
		if(!destroyOnContact && destroyDelay > 0) {
			Debug.LogWarning("Destroy Delay will be ignored on BeastWeapon: " + name);
		}
	}
	protected virtual void Update() { }
	#region Unity Events
	protected virtual void LateUpdate() { }
	/// <summary>
	/// Resets on each reuse from the pool. Without this, a recycled weapon would carry over its
	/// last hit and skip the first-hit blast.
	/// </summary>
	protected virtual void OnEnable() {
		didWeaponHit = false;
		isFirstEnemyHit = true;
		_attackComplete = false;
	}
	#endregion
	#region Callbacks
	/// <summary>
	/// End of timeline frame event signal, recycles the weapon if necessary.
	/// </summary>
	public void FrameEventEndOfTimeline() {
		// Completes the attack before recycling, so a swing that hit nothing still reports a miss
		// to the beast.
		CompleteAttackIfNotCompleted();
		Recycle();
	}

	protected virtual void CompleteAttackIfNotCompleted() {
		// The guard makes sure CompleteAttack is reported at most once per use, whether through
		// contact or the timeline end.
		if(!_attackComplete) {
			_attackComplete = true;
			GameManager.instance.activeBeastClass.CompleteAttack(didWeaponHit);
		}
	}
	#endregion
	#region Protected Functions
	protected void Recycle() {
		ObjectPool.Recycle(gameObject);
	}
	#endregion
	#region Private Functions
	private void OnTriggerEnter2D(Collider2D other) {
		// Colliders with any other tag are ignored.
		if(other.gameObject.CompareTag(Constants.ObjectTag.Enemy.ToString())) {
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			InteractWithEnemy(enemy);
		}
		else if(other.gameObject.CompareTag(Constants.ObjectTag.EnemyWeapon.ToString())) {
			EnemyWeapon eWeapon = other.gameObject.GetComponent<EnemyWeapon>();
			InteractWithEnemyWeapon(eWeapon);
		}
	}
	#endregion
	#region Virtual Functions
	public virtual void CustomSpawnLogic() {
		return;
	}
	protected virtual void InteractWithEnemy(Enemy enemy) {
		if(enemy == null) {
			return;
		}
		var beast = GameManager.instance.activeBeastClass;
		if(beast == null){
			return;
		}
		MakeContact();
		// The max-health blast fires only on the first enemy hit in this use, only while health is
		// at or above max, and only with the mutation present.
		if(beast.health >= beast.maxHealth && isFirstEnemyHit &&
		   beast.GetTotalMutationValue(Mutation.BehaviorType.MaxHpBlastDamage) > 0)
		{
			Vector2 pos = enemy.transform.localPosition;
			pos -= enemy.laneOffset;
			beast.SpawnMaxHpBlast(pos);
		}

		enemy.TakeDamage(
			weaponDamage, beast.knockback, beast.critChance, true, true, true, true, false,
			beast.GetRandomHitClip(), beast.GetCritClip()
		);

		// The knockback particle appears only on enemies that survived the hit.
		if(enemy.health > 0 && beast.GetTotalMutationValue(Mutation.BehaviorType.KnockbackPercent) > 0) {
			ParticleManager.instance.CreateParticle(
				ParticleManager.ParticleType.KnockbackExplosion,
				enemy.transform.localPosition, 0f, MapManager.MapLoader.High
			);
		}
		// Later enemies hit in the same use no longer count as first, so they cannot trigger
		// another blast.
		isFirstEnemyHit = false;
	}
	protected virtual void InteractWithEnemyWeapon(EnemyWeapon enemyWeapon) {
		if(enemyWeapon == null) {
			return;
		}
		// Only shots that are destroyed or reflected by this collision count as contact. Other
		// shots take the hit but leave this weapon in play.
		bool contactMade = enemyWeapon.destroyOnWeaponCollide;
		bool willReflect = enemyWeapon.reflectOnWeaponCollide;
		Beast beast = GameManager.instance.activeBeastClass;
		enemyWeapon.GetHit(weaponDamage, beast.critChance);

		// MakeContact makes the BeastWeapon recycle itself if necessary
		if(contactMade || willReflect) {
			MakeContact();
		}
	}
	/// <summary>
	/// Performs the destroy delay behavior
	/// </summary>
	protected virtual void CustomDelayedDestroyActions() {
		// delay destroy
		StartCoroutine(DestroyDelayRoutine());
	}
	/// <summary>
	/// didWeaponHit is set before completing the attack, so CompleteAttack reports a hit. Swapping
	/// these two lines would report a miss.
	/// </summary>
	protected virtual void MakeContact() {
		didWeaponHit = true;
		CompleteAttackIfNotCompleted();
		if(destroyOnContact) {
			if(destroyParticleType != ParticleManager.ParticleType.None) {
				ParticleManager.instance.CreateParticleOnObject(
					destroyParticleType, gameObject, MapManager.MapLoader.High
				);
			}
			// A delay of zero or less recycles right away.
			if(destroyDelay > 0) {
				CustomDelayedDestroyActions();
			}
			else {
				Recycle();
			}
		}
	}
	#endregion
	#region Coroutines
	private IEnumerator DestroyDelayRoutine() {
		yield return new EpicUtils.WaitForRealSeconds(destroyDelay);
		Recycle();
	}
	#endregion
}
