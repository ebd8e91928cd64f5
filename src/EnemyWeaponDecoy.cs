/*
 * A decoy that trails toward the beast in its owner's lane and deals no damage on contact.
 */
using UnityEngine;

public class EnemyWeaponDecoy : EnemyWeapon
{
    private float _moveSpeed;

    #region MonoBehaviour
	
	private void Update()
	{
		// Read every frame, so any change to the owner's speed carries over.
		_moveSpeed = _enemyScript.moveSpeed;
		
		gameObject.MoveTowardsBeast(_enemyScript.laneOffset, _moveSpeed);
	}
	
	#endregion
	
	#region Collisions
	
	/// <summary>
	/// Skips HitBeast, so touching the beast only plays a particle and recycles.
	/// </summary>
	protected override void InteractWithBeast(Beast beast)
	{
        if (hitBeastParticleType != ParticleManager.ParticleType.None)
        {
			ParticleManager.instance.CreateParticleOnObject(hitBeastParticleType, gameObject, MapManager.MapLoader.High);
        }

		ObjectPool.Recycle(gameObject);
	}
	
	#endregion
}
