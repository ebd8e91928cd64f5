/*
 * Returns a finished particle effect's GameObject to the object pool. Awake caches the
 * ParticleSystem, and LateUpdate checks IsAlive every quarter second instead of every frame.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
    private const float IsAlive_Recheck_Rate = .25f; //seconds between checks to see if the particle system is still alive
    private ParticleSystem _particleSystem;
    private float _currentRecheckTime;

    void Awake()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        // Without a ParticleSystem, this object is never recycled.
        if (_particleSystem == null)
        {
            return;
        }

        _currentRecheckTime += Time.deltaTime;
        if (_currentRecheckTime >= IsAlive_Recheck_Rate)
        {
            // Resetting to zero drops any time past the interval.
            _currentRecheckTime = 0;

            if (_particleSystem.IsAlive() == false)
            {
                _particleSystem.Stop();
                ObjectPool.Recycle(gameObject);
            }
        }
    }
}
