/*
 * Defines a beast that lays eggs at combo milestones. While enabled it listens to the static
 * onComboChange event, and at each positive multiple of five it spawns an egg gizmo, up to four,
 * moving to the next lane spawner after each, starting from a random lane. Using the power shakes
 * the map, spawns a blast gizmo, picks a new random starting lane and resets the egg count, so
 * four more eggs can follow.
 */
using UnityEngine;

public class BeastMantis : Beast
{
	MapManager.Spawner _currentEggSpawner;
	int _eggCount;

	protected override void InitStats()
	{
		maxHealth = 3;
		startingDamage = 100f;
		basePowerCooldown = 15f;
		powerDuration = 0f;
		knockback = 1.75f;

		_eggCount = 0;
		_currentEggSpawner = MapManager.instance.GetRandomLaneSpawner();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Beast.onComboChange += HandleEvent_ComboChange;

	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// The event is static, so without unsubscribing a disabled mantis would keep laying eggs.
		Beast.onComboChange -= HandleEvent_ComboChange;

	}

    public override BeastManager.BeastType beastType
    {
        get
        {
            return BeastManager.BeastType.ToxicMantis;
        }
    }

	protected override void BeastPower()
	{
		base.BeastPower();

		MapManager.instance.Shake(1f, 0.75f, 0.45f);

		GameObject beastWeapon = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.ToxicMantisBlast);
		MapManager.instance.ParentObjectToLoaderAtBeast(beastWeapon, MapManager.MapLoader.Gizmo);

		_currentEggSpawner = MapManager.instance.GetRandomLaneSpawner();
		_eggCount = 0;
	}

	void HandleEvent_ComboChange(int combo)
	{
		// Combos 5, 10, 15 and 20 lay eggs one to four; 25 lays none until the power resets the
		// count. Combo 0 is excluded because 0 % 5 is 0.
		if(_eggCount < 4 && combo > 0 && (combo % 5 == 0)) {
            _eggCount++;

            GameObject beastWeapon = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.ToxicMantisSpawn);

            Vector2 localPosition = MapManager.instance.GetSpawnLocalPosition(_currentEggSpawner);
            MapManager.instance.ParentObjectToLoader(beastWeapon, MapManager.MapLoader.Gizmo, localPosition, Quaternion.identity);

            // The egg is moved 3 units from the beast facing away, while Init still receives the
            // spawner's position.
            beastWeapon.PlaceAtDistanceFromBeast(3.0f, Vector2.zero);
            beastWeapon.FaceAwayFromBeast(Vector2.zero);

            GizmoToxicMantisSpawn gizmoSpawn = beastWeapon.GetComponent<GizmoToxicMantisSpawn>();
            gizmoSpawn.Init(localPosition);

            _currentEggSpawner = MapManager.instance.GetNextLaneSpawner(_currentEggSpawner);

        }
    }

}
