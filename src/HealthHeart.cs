/*
 * One heart of a health display, whose fill changes are animated by triggers on its own Animator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class HealthHeart : MonoBehaviour {
	public Image healthHeartFullImage;
	public Image healthHeartHalfImage;
	public Image healthHeartEmptyImage;

	private Animator _healthHeartAnimator;
	public Animator healthHeartAnimator
	{
		get { return _healthHeartAnimator; }
	}

	private bool _isFull;
	public bool isFull
	{
		get { return _isFull; }
	}

	void Awake() {
		_isFull = false;
		_healthHeartAnimator = GetComponent<Animator>();
	}

	void OnEnable() {
		// isFull is reset to false in Awake and on every enable, so a re-enabled heart reads empty
		// until TransitionToFull runs. It records the last transition requested, not the end of
		// the animation.
		_isFull = false;
	}

	public void TransitionToFull() {
		_isFull = true;
		_healthHeartAnimator.SetTrigger("TransitionToFull");
	}

	public void TransitionToEmpty() {
		_isFull = false;
		_healthHeartAnimator.SetTrigger("TransitionToEmpty");
	}
}
