/*
 * Flies a fireball effect toward the spawner the active beast faces and then ends it.
 * CustomSpawnLogic sets the target, resets the timer and starts flight; each Update then steps the
 * fireball at Speed units per second in map-local space until 0.2 seconds pass, when it completes
 * its attack and recycles itself. Awake ties particle scale to the map object, and OnEnable
 * refreshes that scale and restarts the particles so each reuse starts fresh.
 */
using UnityEngine;

public class BeastWeaponFireball : BeastWeapon
{
    const float Speed = 18f;
    const float Distance = 3.6f;

    MapManager.Spawner _flyToward;
    float _elapsedTime = 0;

    ParticleSystem _particleSystem;
    ParticleScaler _particleScaler;

    bool _startFlying;

    public MapManager.Spawner flyToward { set { _flyToward = value; }}

    protected override void Awake()
    {
        base.Awake();

        _particleScaler = GetComponent<ParticleScaler>();
        _particleScaler.SetObjectToTrackScale(MapManager.instance.gameObject);
        _particleScaler.Update();

        _particleSystem = GetComponent<ParticleSystem>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        _particleScaler.Update();

        _particleSystem.Stop();
        _particleSystem.Play(true);
    }

    protected override void Update()
    {
        base.Update();

        if(_startFlying) {
           MoveTowardsCorner();
        }
    }

    void MoveTowardsCorner()
    {
        _elapsedTime += Time.deltaTime;

        //Try to die (recycle) before it hits the border.
        if(_elapsedTime > 0.19999999f) {
            CompleteAttackIfNotCompleted();
            Recycle();
            return;
        }

        float step = Speed * Time.deltaTime;

        // The target is read again each frame; MoveTowards never overshoots it, and z is kept so
        // only x and y change.
        Vector3 towardsPosition = MapManager.instance.GetSpawnLocalPosition(_flyToward);
        Vector2 currentPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
        Vector2 forwardPosition = new Vector2(towardsPosition.x, towardsPosition.y);
        Vector2 newPosition = Vector2.MoveTowards(currentPosition, forwardPosition, step);

        transform.localPosition = new Vector3(newPosition.x, newPosition.y, transform.localPosition.z);
    }

    public override void CustomSpawnLogic()
    {
        base.CustomSpawnLogic();

        _flyToward = GameManager.instance.activeBeastClass.currentlyFacingSpawner;
        _elapsedTime = 0;
        _startFlying = true;
    }

    protected override void CustomDelayedDestroyActions()
    {
        base.CustomDelayedDestroyActions();

        // Clearing the flag stops movement until CustomSpawnLogic starts a new flight.
        _startFlying = false;
    }

}
