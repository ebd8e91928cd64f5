/*
 * This enemy spawns large at Drop_In_Distance with its collider off. DropInRoutine shrinks it
 * linearly to its base scale over Drop_In_Duration, turns the collider back on, waits, and then
 * starts Moving unless a knockback routine is running. Move then plays Number_Of_Attacks attack
 * animations spaced Attack_Delay apart before walking toward the beast, and being in attackRange
 * takes priority over both.
 */
using System.Collections;
using UnityEngine;

public class EnemyDropInProjectile : Enemy
{
	private const float Drop_In_Duration = 0.75f; // Duration of the drop in
	private const float Drop_In_Distance = 9f;
	private const float Start_Scale = 2f; // Size we start at
	private const float Z_After_Landing = -0.1f; // For future attacks after falling
	private const float Landing_Wait_Duration = 0.25f;

	private const float Attack_Delay = 1.5f;
	private const int Number_Of_Attacks = 2;

	private float _currentWaitTime;
	private bool _isWalking;
	private int _numAttacks;

	protected override void InitStats()
	{
		maxHealth = 300f;
		moveSpeed = 6.4f;
		attackRange = 4f;
		scrapValue = 30;

		startDepth = Depth.AirHigh;
	}

	public override void DoSpawnActions()
	{
		base.DoSpawnActions();

		_currentWaitTime = 0f;
		_isWalking = false;
		_numAttacks = 0;

		gameObject.PlaceAtDistanceFromBeast(Drop_In_Distance, laneOffset);
		gameObject.GetComponent<Collider2D>().enabled = false;

		ChangeLogicState(LogicState.Idle);
		TriggerAnimation(AnimationTrigger.CustomState);
		transform.localScale = new Vector3(Start_Scale, Start_Scale, 1f);

		StartCoroutine(DropInRoutine());
	}

	IEnumerator DropInRoutine()
	{
		var elapsedTime = 0f;
		var scaleChange = Start_Scale - scale;

		while(elapsedTime < Drop_In_Duration)
		{
			elapsedTime += Time.deltaTime;
			// With a base scale of 1, scaleChange is 1; halfway through the drop, percentLeft is
			// 0.5 and the scale is 1.5.
			var percentLeft = 1f - (elapsedTime / Drop_In_Duration);

			var newScale = scale + scaleChange * percentLeft;
			transform.localScale = new Vector3(newScale, newScale, 1f);

			yield return null;
		}

		// The last frame can overshoot Drop_In_Duration and make percentLeft negative, so the
		// exact base scale is set here.
		transform.localScale = new Vector3(scale, scale, 1f);
		ChangeLogicState(LogicState.Idle);
		TriggerAnimation(AnimationTrigger.Idle);
		gameObject.GetComponent<Collider2D>().enabled = true;
		UpdateZ(Z_After_Landing);

		yield return new WaitForSeconds(Landing_Wait_Duration);

		// No knockback
		if(_knockbackRoutineReference == null)
		{
			ChangeLogicState(LogicState.Moving);
			TriggerAnimation(AnimationTrigger.Move);
		}
	}

	protected override void Move()
	{
		if(IsInAttackRange())
		{
			ChangeLogicState(LogicState.WaitingToAttack);
			TriggerAnimation(AnimationTrigger.Idle);
		}
		else if(_isWalking)
		{
			MoveTowardsBeast();
		}
		else
		{
			// Because _currentWaitTime starts at 0, the first attack plays on the first call. With
			// Number_Of_Attacks at 2, walking starts after two attacks and one further
			// Attack_Delay wait.
			_currentWaitTime -= Time.deltaTime;

			if(_currentWaitTime <= 0)
			{
				if(_numAttacks >= Number_Of_Attacks)
				{
					_isWalking = true;
					TriggerAnimation(AnimationTrigger.Move);
				}
				else
				{
					TriggerAnimation(AnimationTrigger.Attack);
					_numAttacks++;
					_currentWaitTime = Attack_Delay;
				}
			}
		}
	}
}
