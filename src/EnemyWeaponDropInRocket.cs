/*
 * Flies toward the beast along its owner's lane at a fixed 8.5 speed.
 */
using UnityEngine;

public class EnemyWeaponDropInRocket : EnemyWeapon
{
    private const float Move_Speed = 8.5f;

    #region MonoBehaviour
	
	private void Update()
	{
		gameObject.MoveTowardsBeast(_enemyScript.laneOffset, Move_Speed);
	}
	
	#endregion
}
