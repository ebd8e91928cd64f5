/*
 * Shows the difficulty picker for one beast and broadcasts the chosen difficulty through the
 * static onDifficultySelect event. Awake registers the shared instance, wires all four difficulty
 * buttons to one click handler and to per-button state handlers, sets every scrap label to its
 * bright form, then hides the panel. Open later shows the panel and enables each button from the
 * beast's unlock flag and completed difficulty. The state handlers swap each button's
 * scrap-multiplier label between a bright and a grey form as the button becomes normal, pressed or
 * disabled. Survival first goes through a confirmation popup, whose callback raises the same
 * event.
 */
using UnityEngine;
using TMPro;

public class PlayGameUIManager : MonoBehaviour
{
	/// <summary>
	/// Hex colour used to grey out both the text and the inline sprite in the grey label forms.
	/// </summary>
	private const string Down_Color = "#666666";

	public delegate void DifficultySelectEvent(Constants.Difficulty difficulty);
	/// <summary>
	/// Raised with the chosen difficulty just before the panel closes; it is null when nothing
	/// listens, so every raise checks it first.
	/// </summary>
	public static DifficultySelectEvent onDifficultySelect;

	public UnityEngine.UI.Image imageBeastHead;
	public TextMeshProUGUI textTitle;
	public EpicButton btnClose;

	[Header("Difficulty Buttons")]
	public EpicButtonDifficulty btnNormal;
	public EpicButtonDifficulty btnHard;
	public EpicButtonDifficulty btnInsane;
	public EpicButtonDifficulty btnSurvival;

	[Header("Survival")]
	public TextMeshProUGUI textPrice;

	[Header("Scrap")]
	public TextMeshProUGUI textNormalScrap;
	public TextMeshProUGUI textHardScrap;
	public TextMeshProUGUI textInsaneScrap;
	public TextMeshProUGUI textSurvivalScrap;

	/// <summary>
	/// Set in Awake without checking for an earlier instance, so the most recently awakened object
	/// is the one returned.
	/// </summary>
	private static PlayGameUIManager _instance;
	public static PlayGameUIManager instance 
	{ 
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		btnNormal.onClick    += ClickDifficulty;
		btnHard.onClick      += ClickDifficulty;
		btnInsane.onClick    += ClickDifficulty;
		btnSurvival.onClick  += ClickDifficulty;
		
		btnNormal.onNormalState   	+= HandleNormalState_Normal;
		btnNormal.onPressedState    += HandlePressedState_Normal;
		btnNormal.onDisabledState	+= HandleDisabledState_Normal;
		
		btnHard.onNormalState       += HandleNormalState_Hard;
		btnHard.onPressedState      += HandlePressedState_Hard;
		btnHard.onDisabledState     += HandleDisabledState_Hard;

		btnInsane.onNormalState     += HandleNormalState_Insane;
		btnInsane.onPressedState    += HandlePressedState_Insane;
		btnInsane.onDisabledState   += HandleDisabledState_Insane;
		
		btnSurvival.onNormalState   += HandleNormalState_Survival;
		btnSurvival.onPressedState  += HandlePressedState_Survival;
		btnSurvival.onDisabledState += HandleDisabledState_Survival;
		
		btnClose.onClick    += ClickClose;

		// Initialize buttons up
		SetNormalUp();
		SetHardUp();
		SetInsaneUp();
		SetSurvivalUp();

		// Awake ends by hiding the panel, so it stays inactive until Open is called, with its
		// labels already in the bright form.
		Close();
	}

	private void ClickClose(EpicButton btn)
	{
		Close();
	}

	private void ClickDifficulty(EpicButton btn)
	{	
		// The cast relies on every button wired to this handler being an EpicButtonDifficulty,
		// which holds for the four subscribed in Awake.
		EpicButtonDifficulty button = (EpicButtonDifficulty)btn;

		// survival should show confirm popup
		if (button.difficulty == Constants.Difficulty.Survival)
		{
			// Survival neither raises the event nor closes here; the panel stays open until the
			// confirm popup calls ConfirmPlaySurvival.
			ConfirmUIManager.instance.OpenSurvivalConfirm(ConfirmPlaySurvival);
		}
		else
		{
			if (onDifficultySelect != null)
				onDifficultySelect(button.difficulty);
			// Normal, Hard and Insane raise the event and close the panel immediately.
			Close();
		}
	}

	/// <summary>
	/// Callback handed to the survival confirm popup; it passes Survival directly instead of
	/// reading a button, then closes as the direct path does.
	/// </summary>
	public void ConfirmPlaySurvival()
	{
		if (onDifficultySelect != null)
			onDifficultySelect(Constants.Difficulty.Survival);
		Close();
	}


	/// <summary>
	/// The title and head sprite are replaced on every call, and interactability is recomputed from
	/// this beast only, so nothing carries over from the previously shown beast.
	/// </summary>
	public void Open(BeastData beastData, Sprite spriteBeastHead)
	{
		gameObject.SetActive(true);
		textTitle.text = beastData.beastName;
		imageBeastHead.sprite = spriteBeastHead;

		// A locked beast makes all four buttons non-interactable, because every condition here
		// requires isUnlocked.
		btnNormal.interactable      =	beastData.isUnlocked;
		// Normal needs only an unlocked creature. Hard needs difficultyComplete to be at least
		// Normal. Insane and Survival need at least Hard. The debug flag skips the completion
		// check but never the unlock check.
		btnHard.interactable        =	beastData.isUnlocked && (beastData.difficultyComplete >= Constants.Difficulty.Normal || EpicDebug.Unlock_All_Difficulties);
		btnInsane.interactable      =	beastData.isUnlocked && (beastData.difficultyComplete >= Constants.Difficulty.Hard || EpicDebug.Unlock_All_Difficulties);
		btnSurvival.interactable    =	beastData.isUnlocked && (beastData.difficultyComplete >= Constants.Difficulty.Hard || EpicDebug.Unlock_All_Difficulties);

	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each of these four handlers explains why its difficulty is locked, through the shared
	/// disabled-message popup.
	/// </summary>
	void DisabledClickNormal(EpicButton btn)
	{
		PopupUIManager.instance.CreateDisabledPopup("Choose an unlocked Beast to play.");
	}

	void DisabledClickHard(EpicButton btn)
	{
		PopupUIManager.instance.CreateDisabledPopup("Escape on Normal to unlock Hard mode.");
	}

	void DisabledClickInsane(EpicButton btn)
	{
		PopupUIManager.instance.CreateDisabledPopup("Escape on Hard to unlock Insane mode.");	
	}

	void DisabledClickSurvival(EpicButton btn)
	{
		PopupUIManager.instance.CreateDisabledPopup("Escape on Hard to unlock Survival mode.");
	}

	/// <summary>
	/// Pressed and disabled both use the grey label, so only the normal state shows the bright
	/// form.
	/// </summary>
	private void HandlePressedState_Normal(EpicButton btn)
	{
		SetNormalDown();
	}

	private void HandleNormalState_Normal(EpicButton btn)
	{
		SetNormalUp();
	}

	private void HandleDisabledState_Normal(EpicButton btn)
	{
		SetNormalDown();
	}

	private void SetNormalUp()
	{
		// The int is joined ahead of the sprite tag, giving "1x<sprite=2>"; sprite 2 is the same
		// icon on all four labels.
		textNormalScrap.text = 1 + "x<sprite=2>";
	}

	private void SetNormalDown()
	{
		// The same "1x" text is wrapped in a color tag, and the sprite also gets its own color
		// attribute so the icon is tinted to match.
		textNormalScrap.text = "<color=" + Down_Color + ">" + 1 + "x<sprite=2 color=" + Down_Color + "></color>"; 
	}

	private void HandlePressedState_Hard(EpicButton btn)
	{
		SetHardDown();
	}
	
	private void HandleNormalState_Hard(EpicButton btn)
	{
		SetHardUp();
	}

	private void HandleDisabledState_Hard(EpicButton btn)
	{
		SetHardDown();
	}

	private void SetHardUp()
	{
		// The float goes through the current culture's formatting, so the label reads "1.5x" or
		// "1,5x" depending on the device locale.
		textHardScrap.text = 1.5f + "x<sprite=2>"; 
	}
	
	private void SetHardDown()
	{
		textHardScrap.text = "<color=" + Down_Color + ">" + 1.5f + "x<sprite=2 color=" + Down_Color + "></color>"; 
	}

	private void HandlePressedState_Insane(EpicButton btn)
	{
		SetInsaneDown();
	}
	
	private void HandleNormalState_Insane(EpicButton btn)
	{
		SetInsaneUp();
	}

	private void HandleDisabledState_Insane(EpicButton btn)
	{
		SetInsaneDown();
	}

	private void SetInsaneUp()
	{
		// Insane and Survival both show a 2x multiplier.
		textInsaneScrap.text = 2 + "x<sprite=2>"; 
	}
	
	private void SetInsaneDown()
	{
		textInsaneScrap.text = "<color=" + Down_Color + ">" + 2 + "x<sprite=2 color=" + Down_Color + "></color>"; 
	}

	private void HandlePressedState_Survival(EpicButton btn)
	{
		SetSurvivalDown();
	}
	
	private void HandleNormalState_Survival(EpicButton btn)
	{
		SetSurvivalUp();
	}

	private void HandleDisabledState_Survival(EpicButton btn)
	{
		SetSurvivalDown();
	}

	private void SetSurvivalUp()
	{
		textSurvivalScrap.text = 2 + "x<sprite=2>"; 
		// Survival also updates the price label, sprite 3 followed by 250, so both labels change
		// state together.
		textPrice.text = "<sprite=3>" + 250;
	}
	
	private void SetSurvivalDown()
	{
		textSurvivalScrap.text = "<color=" + Down_Color + ">" + 2 + "x<sprite=2 color=" + Down_Color + "></color>"; 
		// The grey price uses the same two-part tinting as the scrap labels: a color tag around
		// the text and a color attribute on the sprite.
		textPrice.text = "<color=" + Down_Color + "><sprite=3 color=" + Down_Color + ">" + 250 + "</color>";
	}

}
