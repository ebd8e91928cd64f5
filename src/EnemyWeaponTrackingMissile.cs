/*
 * A missile in three phases. It flies out to a point seven units from the beast, circles the beast
 * until it has crossed lanes a random number of times, then turns and heads straight in.
 */
using UnityEngine;

public class EnemyWeaponTrackingMissile : EnemyWeapon
{
	private const float Speed = 10f;
	
	private const float Orbiting_Radius = 7f;
	
	private float _currentSpeed;
	private bool _hasStartedOrbit;
	private bool _hasFinishedOrbit;
	private int _laneIntersectCount;
	
	private Vector2 _moveTo;
	
	#region EnemyWeapon
	
	public override void CustomSpawnLogic()
    {
		base.CustomSpawnLogic();
		
		_currentSpeed = Speed;
		_hasStartedOrbit = false;
		_hasFinishedOrbit = false;
		// Sets the number of lane crossings before the dive. Hard and Insane-or-above apply the
		// same wider range.
		_laneIntersectCount = EpicRandom.Range(2, 3);
		
        if (GameManager.instance.currentDifficulty == Constants.Difficulty.Hard)
		{
			_laneIntersectCount = EpicRandom.Range(2, 4);
		}
		else if (GameManager.instance.currentDifficulty >= Constants.Difficulty.Insane)
		{
			_laneIntersectCount = EpicRandom.Range(2, 4);
		}
		
		// The first waypoint is on the orbit ring itself, so the circling starts at
		// Orbiting_Radius.
		_moveTo = gameObject.GetPointAtDistanceFromBeast(Orbiting_Radius, Vector2.zero);
	}
	
	#endregion
	
	#region MonoBehaviour
	
	private void Update()
	{
		if (_hasStartedOrbit == false)
		{
			gameObject.FacePosition(_moveTo, Vector2.zero);
			gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, _currentSpeed);
			
			// The Vector2 cast compares only x and y, so depth differences cannot block the switch
			// to orbiting.
			if ((Vector2) transform.localPosition == _moveTo)
			{
				_hasStartedOrbit = true;
			}
		}
		else
		{
			if (_hasFinishedOrbit == false)
			{
				bool intersecting = false;
				gameObject.RotateAroundBeast(_currentSpeed, isCounterClockwise, Orbiting_Radius, false, false, out intersecting);
				
                if (intersecting == true)
                {
                    // Each reported intersection uses up one crossing. At zero or below the orbit
                    // ends and the missile faces the beast.
                    _laneIntersectCount--;
					
                    if (_laneIntersectCount <= 0)
                    {
                        _hasFinishedOrbit = true;
						gameObject.FaceBeast(Vector2.zero);
                    }
                }
			}
			else
			{
				// The final dive ignores lane offset and aims at the beast's centre.
				gameObject.MoveTowardsBeast(Vector2.zero, _currentSpeed);
			}
		}
	}
	
	#endregion
}
