/*
 * Chat popup in which a robot face matching the chosen emotion sits beside text revealed by a
 * typewriter. SetupLayoutParams fills the text, hides the continue prompt and starts a coroutine
 * that keeps blockClicks set while the typewriter runs. When the typewriter finishes, the
 * coroutine shows the prompt and starts its animation. Continue closes the notification through
 * NotificationUIManager.ClickClose.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

public class Layout_PlinkChat : Layout
{
    public enum PlinkEmotion
    {
        Neutral,
        Excited,
        Sad,
        Bored,
        Angry,
        Happy
    }

    public EpicButton btnContinue;
	public TextMeshProUGUI textDetails;
	public TextMeshProUGUI textContinue;
	public Typewriter typewriter;
	public Animator textAnimator;
	
	public GameObject imageRobot_Neutral;
	public GameObject imageRobot_Excited;
	public GameObject imageRobot_Sad;
	public GameObject imageRobot_Bored;
	public GameObject imageRobot_Angry;
	public GameObject imageRobot_Happy;
	
    private bool _savedInteractableState;
	
	protected override void Awake()
    {
        base.Awake();
        
        btnContinue.onClick += ClickContinue;
    }
	
	private void ClickContinue(EpicButton btn)
	{
		NotificationUIManager.instance.ClickClose(btn);
	}
    
    public override void SetupLayoutParams(LayoutParams layoutParams)
    {
        base.SetupLayoutParams(layoutParams);
            
        Layout_PlinkChat_Params parameters = (Layout_PlinkChat_Params)layoutParams;

        textDetails.text = parameters.details;
        textContinue.text = parameters.continueText;
        
        textContinue.gameObject.SetActive(false);
        
        // Hides every character, so no text shows before the typewriter starts revealing it.
        textDetails.maxVisibleCharacters = 0;
        
        // StartCoroutine needs the layout's GameObject to be active when setup is called.
        StartCoroutine (OneFrameTypewriterDelay ());

        ShowPlinkEmotion(parameters.plinkEmotion);
    }
	
    private IEnumerator OneFrameTypewriterDelay() {
        // blockClicks stays true from setup until the typewriter finishes.
        blockClicks = true;

        // The typewriter starts one frame after setup.
        yield return null;

        // Waits for the typewriter routine to finish before the prompt is shown.
        yield return StartCoroutine(typewriter.TextTypewriterRoutine());

        blockClicks = false;

        textContinue.gameObject.SetActive(true);

        textAnimator.SetBool("Play", true);
    }

    private void ShowPlinkEmotion(PlinkEmotion emotion)
    {
        // All six faces are hidden first so that only the requested one remains; a value outside
        // the enum leaves none shown.
        imageRobot_Neutral.SetActive(false);
        imageRobot_Excited.SetActive(false);
        imageRobot_Sad.SetActive(false);
        imageRobot_Bored.SetActive(false);
        imageRobot_Angry.SetActive(false);
        imageRobot_Happy.SetActive(false);
        
        switch (emotion)
        {
            case PlinkEmotion.Neutral:
                imageRobot_Neutral.SetActive(true);
                break;
            case PlinkEmotion.Excited:
                imageRobot_Excited.SetActive(true);
                break;
            case PlinkEmotion.Sad:
                imageRobot_Sad.SetActive(true);
                break;
            case PlinkEmotion.Bored:
                imageRobot_Bored.SetActive(true);
                break;
            case PlinkEmotion.Angry:
                imageRobot_Angry.SetActive(true);
                break;
            case PlinkEmotion.Happy:
                imageRobot_Happy.SetActive(true);
                break;
        }
    }
}
