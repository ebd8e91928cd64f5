/*
 * Runs the title screen: the Play button stays locked behind a loading label until SaveManager
 * reports that saving is OK. That event sends an analytics event and starts a coroutine that waits
 * one frame, swaps the loading label for the tap prompt and unlocks Play. Clicking Play, or
 * pressing Space once unlocked, raises onClickPlay.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class TitleUIManager : MonoBehaviour
{
	public delegate void TitleUIEvent();
	public static TitleUIEvent onClickPlay;
	public static TitleUIEvent onQuitClick;

	public EpicButton btnPlay;
	public TextMeshProUGUI textTap;
	public TextMeshProUGUI textLoading;

	private static TitleUIManager _instance;
	public static TitleUIManager instance 
	{ 
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		btnPlay.onClick +=	ClickPlay;

		// Play stays locked until the save event arrives; both the button and the Space key check
		// this flag.
		btnPlay.interactable = false;

		SaveManager.onSavingNowOk += HandleEvent_SaveManager_SavingNowOk;

		textTap.gameObject.SetActive(false);
		textLoading.gameObject.SetActive(true);

		Open();
	}

	void OnDestroy()
	{
		// Removes the static save subscription, so the event no longer calls into a destroyed
		// object.
		SaveManager.onSavingNowOk -= HandleEvent_SaveManager_SavingNowOk;
	}

	void Update()
	{
		// Press space
		if (Input.GetKeyDown(KeyCode.Space) && btnPlay.interactable)
		{
			// Calls the handler directly, behind the same gate as the Play button.
			ClickPlay(btnPlay);
		}
	}

	private void HandleEvent_SaveManager_SavingNowOk()
	{
		// Analytics for "Complete Tutorial"
		Analytics.CustomEvent("CompleteTutorial", new Dictionary<string, object>
			{
				{ "tutorial", "TitleScreen" },
			});
		
		
		StartCoroutine(DelayedInteractable());
	}

	private IEnumerator DelayedInteractable()
	{
		// Yields one frame, so the unlock happens on the frame after the save event rather than
		// inside it.
		yield return null;
		textTap.gameObject.SetActive(true);
		textLoading.gameObject.SetActive(false);
		btnPlay.interactable = true;
	}
	
	private void ClickPlay(EpicButton btn)
	{
		// Only raises the event; this class does not close itself, so listeners must hide the
		// title screen.
		if (onClickPlay != null)
			onClickPlay();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}
}
