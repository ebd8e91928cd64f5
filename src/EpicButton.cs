/*
 * Turns Unity pointer events into a button whose look is driven by an Animator: the integer State
 * parameter takes 0, 1 or 2 for normal, pressed and disabled, and the bool Toggled marks
 * selection. Pointer handlers pass events through only while the button is interactable; a click
 * on a disabled button goes to a throttled onDisabledClick instead. Buttons put in a group by
 * SetGroup share a static registry, so selecting one deselects the rest, and a button leaves its
 * list when destroyed. Awake resolves the animator and, unless startDisabled is set, makes the
 * button interactable, which fires onEnabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;


public class EpicButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
	public delegate void EpicButtonEvent(EpicButton btn);
	public delegate void EpicToggleEvent(bool toggled);
	
	public enum BtnGroups {
		None,
		WaveOverMutationOption,
		BeastAvatars,
		Difficulty,
        GameHubTabs,
		ShopCategories
	}

	public enum BtnStates {
		Normal,
		Pressed,
		Disabled
	}
	
	public enum IntParams {
		ExampleInt
	}
	
	public AudioManager.UISoundTypes clickSoundType;
	[Tooltip("If the button's Animator is not on this gameObject, drag the Animator here")]
	public Animator btnAnimator;
	public bool startDisabled = false;
	/// <summary>
	/// One-shot flags: each closes the notification once and then clears itself.
	/// </summary>
	private bool _closeTutorialOnPointerDown = false;
	private bool _closeTutorialOnClick = false;
	public bool preventClickIfSelected = true;
	private BtnGroups _groupId = BtnGroups.None;
	private bool _interactable = false;
	private bool _selectedInGroup = false;
	private Animator _animator;
	private float _timeStampLastDisabledTap;
	/// <summary>
	/// Created in Awake, so SetIntParam and GetIntParam need Awake to have run; GetIntParam throws
	/// KeyNotFoundException for a key that was never set.
	/// </summary>
	private Dictionary<IntParams, int> _intParams;
	
	/// <summary>
	/// Shared by every button in the scene. Only SetGroup adds to these lists, and OnDestroy
	/// takes a button out.
	/// </summary>
	private static Dictionary<BtnGroups, List<EpicButton>> _btnGroups = new Dictionary<BtnGroups, List<EpicButton>>();

	public EpicButtonEvent onClick;
	public EpicButtonEvent onDisabledClick;
	public EpicButtonEvent onPointerDown;
	public EpicButtonEvent onPointerUp;
	public EpicButtonEvent onDisabled;
	public EpicButtonEvent onEnabled;
	public EpicButtonEvent onNormalState;
	public EpicButtonEvent onPressedState;
	public EpicButtonEvent onDisabledState;
	public EpicToggleEvent onToggleChange;

	public BtnGroups groupId {
		get { return _groupId; }
	}

	public bool selectedInGroup
	{
		get { return _selectedInGroup; }
		set
		{
			// Buttons outside any group are never selected, so preventClickIfSelected never blocks
			// them.
			if (groupId == BtnGroups.None)
			{
				return;
			}

			if (value)
			{
				// Clears every button in the group, this one included, before toggling this one
				// on. The group has a list here because groupId leaves None only through SetGroup,
				// which creates that list.
				DeselectAllInGroup(groupId);

				SetToggle(true);
			}
			else
			{
				SetToggle(false);
			}

			_selectedInGroup = value;
		}
	}

	public bool interactable {
		get { return _interactable; }
		set {
			// The value is stored even while the object is inactive, but then the animator state
			// and onEnabled or onDisabled are skipped.
			_interactable = value;

			if (!gameObject.activeSelf) {
				Debug.LogError("Attempting to set EpicButton " + name + " interactable state but button is disabled!");
				return;
			}

			if (value) {
				SetState(BtnStates.Normal);

				if (onEnabled != null) {
					onEnabled(this);
				}
			} else {
				SetState(BtnStates.Disabled);

				if (onDisabled != null) {
					onDisabled(this);
				}
			}
		}
	}

	public bool closeTutorialOnPointerDown {
		get { return _closeTutorialOnPointerDown; }
		set { _closeTutorialOnPointerDown = value; }
	}

	public bool closeTutorialOnClick {
		get { return _closeTutorialOnClick; }
		set { _closeTutorialOnClick = value; }
	}

	protected virtual void Awake()
	{
		_intParams = new Dictionary<IntParams, int>();

		if (btnAnimator == null) {
			_animator = GetComponent<Animator>();
		} else {
			_animator = btnAnimator;
		}

		if (!startDisabled) {
			interactable = true;
		}
	}

	private void OnDisable()
	{
		// A disabled button drops out of its group's selection.
		selectedInGroup = false;
	}

	/// <summary>
	/// A destroyed button leaves its group, so the group's loops never reach it.
	/// </summary>
	private void OnDestroy()
	{
		if (_btnGroups.ContainsKey(_groupId))
		{
			// RemoveAll also removes duplicates left by calling SetGroup more than once with the
			// same group.
			_btnGroups[_groupId].RemoveAll(btn => btn == this);
		}
	}
	
	private void OnApplicationFocus(bool focused)
	{
		if (!focused && interactable)
		{   //Don't leave buttons stuck in pressed state after losing focus
			SetState(BtnStates.Normal);
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		if (!interactable)
		{   //Will trigger if user presses and releases after button is disabled.
			PointerDisabledClick(eventData);
			return;
		}

		PointerClick(eventData, true);
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (!interactable)
		{
			return;
		}
		
		PointerDown(eventData);
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (!interactable) {
			return;
		}

		PointerUp(eventData);
	}

	public void SimulateClick() {
		// Plays no sound, skips the interactable check and goes through even when the button is
		// already selected.
		PointerClick(null, false, false);
	}

	public void SimulatePointerDown()
	{
		if (interactable)
		{
			PointerDown(null);
			PointerUp(null);
		}
	}

	private void PointerDown(PointerEventData eventData) {
		SetState(BtnStates.Pressed);

		if (_closeTutorialOnPointerDown)
		{
			NotificationUIManager.instance.Close();
			_closeTutorialOnPointerDown = false;	//Only close once
		}
		
		if (onPointerDown != null) {
			onPointerDown(this);
		}
	}
	
	private void PointerUp(PointerEventData eventData) {
		SetState(BtnStates.Normal);

		if (onPointerUp != null) {
			onPointerUp(this);
		}
	}
	
	private void PointerDisabledClick(PointerEventData eventData) {
		// Fires at most once per real second, counted from the last tap that fired: taps at 5.0,
		// 5.4 and 6.2 seconds fire on 5.0 and 6.2 only. The stamp starts at zero, so a tap within
		// the first second after startup does not fire.
		if (Time.realtimeSinceStartup - _timeStampLastDisabledTap > 1.0f) {
			_timeStampLastDisabledTap = Time.realtimeSinceStartup;
			
			if (onDisabledClick != null) {
				onDisabledClick(this);
			}
		}
	}
	
	private void PointerClick(PointerEventData eventData, bool playSound, bool preventThisClickIfAlreadySelected = true) {
		// The sound plays before the selection check, so a click blocked as already selected is
		// still heard.
		if (playSound) {
			AudioManager.instance.PlayUISound(clickSoundType);
		}
		
		if (preventClickIfSelected && selectedInGroup && preventThisClickIfAlreadySelected) {
			return;
		}
		
		selectedInGroup = true;

		if (_closeTutorialOnClick)
		{
			NotificationUIManager.instance.Close();
			_closeTutorialOnClick = false;	//Only close once
		}
		
		if (onClick != null) {
			onClick(this);
		}
	}

	public void SetGroup(BtnGroups groupIdParam) {
		_groupId = groupIdParam;

		if (!_btnGroups.ContainsKey(groupIdParam)) {
			_btnGroups.Add(groupIdParam, new List<EpicButton>());
		}
	
		_btnGroups[groupIdParam].Add(this);
	}

	public static void DeselectAllInGroup(BtnGroups groupIdParam) {
		// Throws KeyNotFoundException for a group that no button has joined through SetGroup.
		List<EpicButton> btns = _btnGroups[groupIdParam];
		foreach (EpicButton btn in btns) {
			btn.selectedInGroup = false;
		}
	}

	public static EpicButton GetSelectedBtnInGroup(BtnGroups groupIdParam) {
		List<EpicButton> btns = _btnGroups[groupIdParam];
		// Returns the first selected button in join order, or null.
		foreach (EpicButton btn in btns) {
			if (btn.selectedInGroup) {
				return btn;
			}
		}
	
		return null;
	}

	private void SetToggle(bool toggled) {
		if (!gameObject.activeInHierarchy)
		{   //With batch renaming, it was possible to attempt to set button toggled when animator was disabled. 
			//Check if gameObject is active first
			return;
		}
		
		// Without an animator, neither the Toggled parameter nor onToggleChange is set.
		if (_animator != null) {
			_animator.SetBool("Toggled", toggled);

			if (onToggleChange != null) {
				onToggleChange(toggled);
			}
		}
	}

	private void SetState(BtnStates btnState) {
		// Without an animator, no state event fires either.
		if (_animator == null) {
			return;
		}
		
		switch (btnState) {
			case BtnStates.Normal: {
				_animator.SetInteger("State", 0);

				if (onNormalState != null) {
					onNormalState(this);
				}
			}
				break;
			case BtnStates.Pressed: {
				_animator.SetInteger("State", 1);

				if (onPressedState != null) {
					onPressedState(this);
				}
			}
				break;
			case BtnStates.Disabled: {
				_animator.SetInteger("State", 2);

				if (onDisabledState != null) {
					onDisabledState(this);
				}
			}
				break;
		}	
	}
	
	public void SetIntParam(IntParams param, int value) {
		_intParams[param] = value;
	}

	public int GetIntParam(IntParams param) {
		return _intParams[param];
	}
}
