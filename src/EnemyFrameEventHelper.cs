/*
 * Forwards animation frame events from this object to the linked Enemy.
 */
using UnityEngine;

public class EnemyFrameEventHelper : MonoBehaviour
{
	public Enemy enemy;
	
	public void FrameEventCreateWeapon()
	{
		enemy.FrameEventCreateWeapon();
	}
	
	public void FrameEventSelfDestruct()
	{
		enemy.SelfDestruct();
	}
}
