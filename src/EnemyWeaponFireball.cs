/*
 * Homes on the beast along the owner's lane at 7.5 speed.
 */
using UnityEngine;

public class EnemyWeaponFireball : EnemyWeapon
{
	private const float Move_Speed = 7.5f;
	
	#region MonoBehaviour
	
	private void Update()
	{
		gameObject.MoveTowardsBeast(_enemyScript.laneOffset, Move_Speed);
	}
	
	#endregion
}
