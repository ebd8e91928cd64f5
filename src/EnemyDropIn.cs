using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy that falls in large at a fixed distance, shrinks to normal size, then walks to the beast.
/// </summary>
public class EnemyDropIn : Enemy
{
	const float Drop_In_Duration = 0.75f; // Duration of the drop in
	const float Start_Scale = 2.25f; // Size we start at
	const float Z_After_Landing = -0.1f; // For future attacks after falling
	const float Duration_WaitAfterLanding_Seconds = 0.25f;

	const float Drop_In_Distance = 6.75f;

	//
	// Initialization
	//
	protected override void InitStats()
	{
		// Stats
		maxHealth = 450f;
		moveSpeed = 6.4f;
		scrapValue = 15;
		
		startDepth = Depth.AirHigh;

		// Special
		attackDelay = 0.1f; // Kills you pretty quick, fastest attack of all the enemies

		// Dropping into the level: spawning large and shrinking quickly
		_startingAnimation = AnimationTrigger.CustomState;
		_startingLogicState = LogicState.Idle;
	}

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();
		gameObject.PlaceAtDistanceFromBeast(Drop_In_Distance, laneOffset);
		// Collider is off during the fall so nothing can hit us until we land.
		gameObject.GetComponent<Collider2D>().enabled = false;

		// Start off large
		transform.localScale = new Vector3(Start_Scale, Start_Scale, 1f);

		StartCoroutine(DropInRoutine());
	}

	// Doesn't work with timestamp, uses ye olde delta time
	IEnumerator DropInRoutine()
	{
		var elapsedTime = 0f;
		// Extra size above normal, which shrinks linearly to zero over Drop_In_Duration.
		var scaleChange = Start_Scale - scale;

		while(elapsedTime < Drop_In_Duration)
		{
			elapsedTime += Time.deltaTime;
			var percentLeft = 1f - (elapsedTime / Drop_In_Duration);

			var newScale = scale + scaleChange * percentLeft;
			transform.localScale = new Vector3(newScale, newScale, 1f);

			yield return null;
		}
		// The last frame can overshoot the duration, so scale is snapped to exactly normal.
		transform.localScale = new Vector3(scale, scale, 1f);
		ChangeLogicState(LogicState.Idle);
		TriggerAnimation(AnimationTrigger.Idle);
		gameObject.GetComponent<Collider2D>().enabled = true;
		UpdateZ(Z_After_Landing);

		yield return new WaitForSeconds(Duration_WaitAfterLanding_Seconds);

		// No knockback
		if (_knockbackRoutineReference == null)
		{
			ChangeLogicState(LogicState.Moving);
			TriggerAnimation(AnimationTrigger.Move);
		}
	}
}
