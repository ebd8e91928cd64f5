/*
 * Shows the beast's combo count and briefly scales the number up and back down when a combo of 1
 * or more is reported. Awake subscribes to the combo, end-game cleanup and new-game events and
 * activates the object. Start records the number's base scale and then hides the object. End-game
 * cleanup closes it, clearing the text and scale, and the new-game event reopens it. Only one
 * pulse coroutine runs at a time, guarded by a flag that the coroutine sets and clears itself.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ComboUIManager : MonoBehaviour 
{
	// ----------------------------------------------------------------------------
	#region Public accessors
	// ----------------------------------------------------------------------------
	public TextMeshProUGUI labelCombo;
	public TextMeshProUGUI textCombo;
	public RectTransform rectTransformTextCombo;
	#endregion

	// ----------------------------------------------------------------------------
	#region Private accessors
	private const float Pulse_Duration = 0.25f;
	private const float Pulse_Scale_Increase = 0.1f;

	/// <summary>
	/// Base scale that every pulse frame offsets from and that ResetScale restores; it must be
	/// captured in Start before Close calls ResetScale.
	/// </summary>
	private Vector3 _savedLocalScale;
	private IEnumerator _pulseRoutine;
	/// <summary>
	/// Set for the whole run of Pulse, so combo changes during a pulse still update the text but
	/// start no second coroutine.
	/// </summary>
	private bool _isPulsing;
	#endregion

	// ----------------------------------------------------------------------------
	#region Start / Destroy
	// ----------------------------------------------------------------------------
	void Awake () 
	{
		// Event handler: Beast Combo Change
		Beast.onComboChange += HandleEvent_Beast_ComboChange;

		// Event handler: End game Cleanup
		GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;

		// Event handler: New game
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

		_pulseRoutine = Pulse ();

		Open ();
	}

	void OnDestroy ()
	{
		Beast.onComboChange -= HandleEvent_Beast_ComboChange;
		GameManager.onEndGameCleanup -= HandleEvent_GameManager_EndGameCleanup;
		LoadingDoorsUIManager.onLoad_NewGame -= HandleLoad_NewGame;
	}

	public void Start ()
	{
		_savedLocalScale = rectTransformTextCombo.localScale;
		// Awake's Open followed by this Close leaves the counter hidden until a new game reopens
		// it.
		Close ();
	}
	#endregion

	// ----------------------------------------------------------------------------
	#region Open / Close
	// ----------------------------------------------------------------------------
	public void Open ()
	{
		gameObject.SetActive (true);
	}

	public void Close ()
	{
		ResetText ();
		// Deactivating stops a running pulse, so its flag and scale are reset here.
		_isPulsing = false;
		ResetScale ();
		gameObject.SetActive (false);
	}
	#endregion

	// ----------------------------------------------------------------------------
	#region Events
	// ----------------------------------------------------------------------------
	void HandleLoad_NewGame ()
	{
		Open ();
	}
	void HandleEvent_Beast_ComboChange (int comboCount)
	{
		// Counts of zero or below blank both texts but let any running pulse finish its scale
		// animation.
		if (comboCount < 1) {
			ResetText ();
		} else {
			textCombo.text = comboCount.ToString ();
			labelCombo.text = "COMBO";

			// Only one pulse runs at a time, so a quick run of combo hits produces one pulse
			// rather than stacked ones.
			if (!_isPulsing) {
				_pulseRoutine = Pulse ();
				StartCoroutine (_pulseRoutine);
			}
		}
	}

	void HandleEvent_GameManager_EndGameCleanup ()
	{
		Close ();
	}
	#endregion

	// ----------------------------------------------------------------------------
	#region Misc
	// ----------------------------------------------------------------------------
	void ResetText ()
	{
		textCombo.text = string.Empty;
		labelCombo.text = string.Empty;
	}
		
	void ResetScale ()
	{
		rectTransformTextCombo.localScale = _savedLocalScale;
	}
		
	IEnumerator Pulse ()
	{
		_isPulsing = true;

		float elapsedTime = 0;
		var scaleVector = new Vector3 (0f, 0f, 0f);

		while (elapsedTime < Pulse_Duration / 2f) {
			elapsedTime += Time.deltaTime;

			// Peaks at the full increase: at 0.125s, 0.125 / 0.125 * 0.1 = 0.1, so x and y
			// reach 1.1 on a scale of 1.
			var scaleIncrease = elapsedTime / (Pulse_Duration / 2f) * Pulse_Scale_Increase;
			// Stops a long frame from overshooting the peak: with elapsed at 0.15s the formula
			// gives 0.12, which is clamped to 0.1.
			scaleIncrease = Mathf.Clamp (scaleIncrease, 0f, Pulse_Scale_Increase);
			scaleVector.x = scaleIncrease;
			scaleVector.y = scaleIncrease;

			rectTransformTextCombo.localScale = _savedLocalScale + scaleVector;

			// Waits one frame, so each pass adds that frame's deltaTime.
			yield return null;
		}

		elapsedTime = 0;

		while (elapsedTime < Pulse_Duration / 2f) {
			elapsedTime += Time.deltaTime;

			// Mirrors the rise: starts at 0.1 and falls to 0 after 0.125s, then the snap below
			// restores the base scale.
			var scaleIncrease = Pulse_Scale_Increase - elapsedTime / (Pulse_Duration / 2f) * Pulse_Scale_Increase;
			scaleIncrease = Mathf.Clamp (scaleIncrease, 0f, Pulse_Scale_Increase);
			scaleVector.x = scaleIncrease;
			scaleVector.y = scaleIncrease;

			rectTransformTextCombo.localScale = _savedLocalScale + scaleVector;

			yield return null;
		}

		rectTransformTextCombo.localScale = _savedLocalScale;
		// Clearing the flag lets the next combo of 1 or more start a new pulse.
		_isPulsing = false;
	}
	#endregion
}
