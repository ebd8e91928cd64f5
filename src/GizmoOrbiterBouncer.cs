/*
 * Bomb that travels between map walls instead of orbiting. On each enable it picks a target on a
 * wall and starts at one of four points 5 units from the centre. Each frame it spins and moves
 * toward that target. On landing exactly on the target it picks a point on the next wall and
 * reverses its spin. Touching an enemy, or a weapon flagged destroyOnWeaponCollide, deals the
 * combined mutation damage and recycles it.
 */
using UnityEngine;

public class GizmoOrbiterBouncer : Gizmo {

	private const float Move_Speed = 12f;
	private const float Knockback = 1f;
	private const float Rotation_Degrees_Per_Second = 180f;
	private const float Corner_Buffer_Percent = 0.9f;

	private Animator _animator;
	private Vector2 _moveTo;
	private MapManager.Wall _currentWall;
	private bool _isCounterClockwise;

	protected override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
		// Set only in Awake, so a pooled instance that is reused continues from its last wall
		// rather than picking a random one.
		_currentWall = MapManager.Wall.None;
	}

	protected override void OnEnable() {
		base.OnEnable();
		_moveTo = GetNewWallPosition();
		transform.localPosition = GetRandomStartingPosition();
		_isCounterClockwise = false;
	}

	protected override void Update() {
		base.Update();
		float rotationDegrees = _isCounterClockwise ? Rotation_Degrees_Per_Second : -Rotation_Degrees_Per_Second;
		transform.Rotate(0f, 0f, rotationDegrees * Time.deltaTime);
		gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Move_Speed);
		// Exact equality means a new wall is chosen only once MoveTowardsPosition lands precisely
		// on the target.
		if ((Vector2)transform.localPosition == _moveTo) {
			_moveTo = GetNewWallPosition();
			_isCounterClockwise = !_isCounterClockwise;
		}
	}

	protected override void InteractWithEnemyOnEnter(Enemy enemy) {
		base.InteractWithEnemyOnEnter(enemy);
		_animator.SetTrigger("Fire");
		AudioClip _clip = AudioManager.instance.explodeClip;
		enemy.TakeDamage(GetDamage(), Knockback, 0f, true, true, true, true, false, _clip, _clip);
		ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.BombExplode, gameObject, MapManager.MapLoader.High);
		ObjectPool.Recycle(gameObject);
	}

	protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) {
		if (enemyWeapon.destroyOnWeaponCollide) {
			enemyWeapon.GetHit(GetDamage());
			ObjectPool.Recycle(gameObject);
		}
	}

	private float GetDamage() {
		var _beastScript = GameManager.instance.activeBeastClass;
		float damage = _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterBouncerDamage);
		damage += _beastScript.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
		return damage;
	}

	private Vector2 GetRandomStartingPosition() {
		switch (EpicRandom.Range(1, 4)) {
			case 1:
				return new Vector2(-5f, 0f);
			case 2:
				return new Vector2(5f, 0f);
			case 3:
				return new Vector2(0, -5f);
			case 4:
				return new Vector2(0, 5f);
			default:
				return new Vector2(0, 5f);
		}
	}

	private Vector2 GetNewWallPosition() {
		// The first call after Awake picks a random wall via GetRandomEnum(1, 4), and later calls
		// step to MapManager's next wall.
		if (_currentWall == MapManager.Wall.None) {
			_currentWall = EpicRandom.GetRandomEnum<MapManager.Wall>(1, 4);
		} else {
			_currentWall = MapManager.instance.GetNextWall(_currentWall);
		}
		// Starts from the wall's boundary point, then randomises the coordinate along the wall
		// within 90% of the half-extent, keeping targets off the corners, e.g. visibleMapWidth 20
		// gives x within plus or minus 9.
		Vector2 boundary = MapManager.instance.GetWallBoundary(_currentWall);
		switch (_currentWall) {
			case MapManager.Wall.Top:
			case MapManager.Wall.Bottom:
				float cornerBufferWidth = (MapManager.instance.visibleMapWidth / 2f) * Corner_Buffer_Percent;
				boundary.x = EpicRandom.Range(-cornerBufferWidth, cornerBufferWidth);
				break;
			case MapManager.Wall.Right:
			case MapManager.Wall.Left:
				float cornerBufferHeight = (MapManager.instance.visibleMapHeight / 2f) * Corner_Buffer_Percent;
				boundary.y = EpicRandom.Range(-cornerBufferHeight, cornerBufferHeight);
				break;
		}
		return boundary;
	}
}
