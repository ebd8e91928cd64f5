using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the sliding-door transitions between title, hub and battle; imageDisabler blocks input
/// while they run.
/// </summary>
public class LoadingDoorsUIManager : MonoBehaviour {

	private const float Door_Animation_Duration = 0.9f;

	//Define public variables
	public GameObject imageDisabler;

	public GameObject imageLeftDoor;
	public GameObject imageRightDoor;
	public Animator doorLightAnimator;

	public bool interfaceDisabled {
		get { return gameObject.activeSelf && imageDisabler.activeSelf; }
	}
	public float xDoorTransitionDistance {
		// Each door slides half the screen plus 10% of it, so it ends fully off screen: 1080 px
		// gives 648 px.
		get { return ( ( (float)Screen.width ) / 2f ) + ( Screen.width * 0.1f ); }
	}
	
	//Define private variables
	private RectTransform _leftDoorRectTransform;
	private RectTransform _rightDoorRectTransform;

	//Define events
	public static event LoadingEvent onLoad_NewGame;
	public static event LoadingEvent onLoad_BeastSelect;
	public static event LoadingEvent onLoad_Victory;
	public static event LoadingEvent onLoad_SkipBeastSelect;
	public delegate void LoadingEvent();
	
	//Define Singleton
    private static LoadingDoorsUIManager _instance;
    public static LoadingDoorsUIManager instance {
        get {
            return _instance;
        }
    }
	public void Awake() {
		_instance = this;

		//Wire up events
		TitleUIManager.onClickPlay += HandleClick_Title_Play;
		GameOverUIManager.onClickContinue += HandleClick_GameOver_Continue;

		WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;

		Beast.onDeath += HandleEvent_Beast_Death;

		//Prepare
		imageDisabler.SetActive( false );

		//Find rect transforms
		_leftDoorRectTransform = imageLeftDoor.GetComponent<RectTransform>();
		_rightDoorRectTransform = imageRightDoor.GetComponent<RectTransform>();
	}


	private void Start() {
		SnapDoorsOpen( false );
	}

	public void Open() {
		gameObject.SetActive( true );
	}
	public void Close() {
		gameObject.SetActive( false );
	}
	

	//Transitions

	//Start
	public void LoadNewGame() {
		StartCoroutine( LoadNewGameRoutine() );
	}
	private IEnumerator LoadNewGameRoutine() {
		// The doors close before the beast instance is created and onLoad_NewGame fires, so that
		// setup happens behind closed doors.
		yield return StartCoroutine( CloseDoorsRoutine( true ) );

		//Loading screen fade in
		yield return StartCoroutine( LoadingOverlayUIManager.instance.SlideInRoutine( 1 ) ); //Show the loading screen
		#region DOORS_CLOSED
		
		//Destroy Beast Preview
		BeastSelectUIManager.instance.DestroyBeastPreview();
		
		//Create the active beast instance
		GameManager.instance.CreateBeastInstance();

		//Notify listeners that a new game is loading
		if( onLoad_NewGame != null ) {
			onLoad_NewGame();
		}
		
		//Cleanup memory before starting game
		AsyncOperation unloader = Resources.UnloadUnusedAssets();
		while( !unloader.isDone ) {
			yield return null;
		}

		#endregion
		
		//Start the tutorial wave before revealing the battle, but only when starting a game
		if( EpicDebug.Skip_Breakout_Tutorial == false && GameManager.instance.isSurvivalMode == false ) { //Only show the tutorial wave in the full game
			WaveManager.instance.PrepareTutorialWave();
		}
		
		//Turn on door lights
		ToggleDoorLights( true );
		
		//Loading screen fade out
		yield return StartCoroutine( LoadingOverlayUIManager.instance.WaitForTap() );
		yield return StartCoroutine( LoadingOverlayUIManager.instance.SlideOutRoutine() );

		//Play the game
		WaveManager.instance.StartWave();
		
		//Update the tutorial after the game has started - it needs to read numbers for the first enemy
		TutorialManager.instance.ShowStartGameTutorial();

		//Reveal the battle
		yield return StartCoroutine( OpenDoorsRoutine() );
	}
	
	//Next wave
	private void HandleEvent_WaveManager_LastEnemyKilled() {
		StartCoroutine( LastEnemyKilledRoutine() );
	}
	private IEnumerator LastEnemyKilledRoutine() {
		//No one can touch anything now
		imageDisabler.SetActive( true );

		//Check for a win
		if( WaveManager.instance.isFinalWave ) { //Defeat the final wave to win the game
			
			//Do final beast VICTORY actions
			if( GameManager.instance.activeBeastClass != null ) {
				GameManager.instance.activeBeastClass.DoVictoryActions();
			}
			
			//Forced wait in real time
			yield return new EpicUtils.WaitForRealSeconds( 3f );
			
			//Show the game over screen
			GameManager.instance.GameOver( true );

			//Re-Enable interactions
			imageDisabler.SetActive( false );
			
		} else { //Regular wave actions
			
			//Do normal beast actions
			if( GameManager.instance.activeBeastClass != null ) {
				GameManager.instance.activeBeastClass.DoLastEnemyKilledActions();
			}
			
			//Overlay the wave over
			WaveOverUIManager.instance.Open();
		}
	}
	public void LoadNextWave() {
		StartCoroutine( LoadNextWaveRoutine() );
	}
	private IEnumerator LoadNextWaveRoutine() {
		yield return StartCoroutine( CloseDoorsRoutine( false ) );

		//Prepare the Next Wave
		WaveManager.instance.UpdateNextWave( true );
		
		//Loading screen fade in
		yield return StartCoroutine( LoadingOverlayUIManager.instance.SlideInRoutine( WaveManager.instance.currentWave ) ); //Show the loading screen
		#region DOORS_CLOSED
		
		WaveManager.instance.PrepareForNextWave( true, true );
		
		//Get a new set of choices
		List<Mutation> newMutationOptions = MutationManager.instance.GetMutationChoices();

		//Cleanup memory before starting next wave
		AsyncOperation unloader = Resources.UnloadUnusedAssets();
		while( !unloader.isDone ) {
			yield return null;
		}
		#endregion

		//Turn on door lights
		ToggleDoorLights( true );

		//Loading screen fade out
		yield return StartCoroutine( LoadingOverlayUIManager.instance.WaitForTap() );
		yield return StartCoroutine( LoadingOverlayUIManager.instance.SlideOutRoutine() );
		
		//Reveal the battle
		yield return StartCoroutine( OpenDoorsRoutine() );
		
		//Do wave_init actions
		if( GameManager.instance.activeBeastClass != null ) {
			GameManager.instance.activeBeastClass.DoWaveInitActions();
			
			// The mutation choices slide in only after the beast's wave-init actions and a short
			// wait.
			yield return new EpicUtils.WaitForRealSeconds( 0.25f ); //Wait for characters to walk in before showing wave choices
		}

		//Slide in the options panel
		WaveOverUIManager.instance.SlideInPanels( newMutationOptions );
	}

	//Player Lost
	private void HandleEvent_Beast_Death() {
		StartCoroutine( BeastDeathRoutine() );
	}
	private IEnumerator BeastDeathRoutine() {
		//No one can touch anything now
		imageDisabler.SetActive( true );

		//Hide all of the gizmo overlays immediately
		GizmoManager.instance.CleanUp();

		//Wait for death to complete
		yield return new EpicUtils.WaitForRealSeconds( 2f );

		//Show the game over screen
		GameManager.instance.GameOver( false ); //Player lost

		//Cleanup memory after the last wave
		AsyncOperation unloader = Resources.UnloadUnusedAssets(); 
		// Memory is unloaded after the game-over screen is already up; input stays blocked until
		// it finishes.
		while( !unloader.isDone ) {
			yield return null; 
		}

		//Re-Enable interactions
		imageDisabler.SetActive( false );
	}

	//End
	private void HandleClick_GameOver_Continue( bool openShop ) {
		LoadGameHub( true, openShop );
	}

	//Title
	private void HandleClick_Title_Play() {
		//First time playing the game - do special actions

		if( TutorialManager.instance.HasSeenEndOfGame() == false && EpicDebug.Disable_Tutorial_Notifications == false ) {
			//Skip the beast select screen for beginners
			SkipBeastSelect();

		} else {
			LoadGameHub( false, false );
		}
	}

	private void SkipBeastSelect() {
		StartCoroutine( SkipBeastSelectRoutine() );
	}
	private IEnumerator SkipBeastSelectRoutine() {		
		//Notify listeners that the beast select is skipped
		if( onLoad_SkipBeastSelect != null ) {
			onLoad_SkipBeastSelect();
		}

		//Don't animate the doors, just return to game
		yield return new EpicUtils.WaitForRealSeconds( Door_Animation_Duration );
		TitleUIManager.instance.Close();
	}

	//Select
	private void LoadGameHub( bool fromGameOver, bool openShop=false ) {
		StartCoroutine( LoadGameHubRoutine( fromGameOver, openShop ) );
	}
	private IEnumerator LoadGameHubRoutine( bool fromGameOver, bool openShop=false ) {
		yield return StartCoroutine( CloseDoorsRoutine( fromGameOver ) );
		#region MID_ANIMATION
		
		//Show the loading image
		LoadingOverlayUIManager.instance.ShowLoading();
		// One frame lets the loading image draw before the heavier cleanup below.
		yield return null; //Wait for one frame draw
		
		//If from game over, clean up the game over screen and game
		if( fromGameOver == false ) {
			TitleUIManager.instance.Close();
		
		} else { //Came home from the game over screen, not a new game
			
			// The run ends before the battle UI and the results screen close.
			GameManager.instance.EndCurrentGame();
			
			BattleControlsUIManager.instance.Close();
			HealthBarUIManager.instance.Close();
			OptionsUIManager.instance.Close();
			ScrapUIManager.instance.Close();
			BattleControlsTutorialUIManager.instance.Close();
			WaveProgressUIManager.instance.Close();
			GameOverUIManager.instance.Close();
		}
		
		//If I emit the Beast_Change event here, it will never deactivate the beast or cause it to do "on revealed" actions because it lives in the title - it will keep looking at the interface as if still in the game.
		if( onLoad_BeastSelect != null ) {
			onLoad_BeastSelect();
		}
		
		//Prepare the hub beast preview - because this screen will open
		BeastManager.instance.PreloadBeastPreviews();
		
		//Cleanup memory before switching scenes
		AsyncOperation unloader = Resources.UnloadUnusedAssets(); 
		while( !unloader.isDone ) {
			yield return null;
		}
		#endregion

		//Open the selected panel
		if( openShop ) {
			// The hub opens on the shop or on the beasts panel by simulating a click on that
			// button.
			GameHubUIManager.instance.btnShop.SimulateClick();		
		} else {
			GameHubUIManager.instance.btnBeasts.SimulateClick();
		}
		
		//Start the main menu music
		AudioManager.instance.PlayMainMenuMusic();
		
		//Open the gameHub
		yield return StartCoroutine( OpenDoorsRoutine() );
	}






	//Animations
	private void SnapDoorsOpen( bool disableDoors ) {
		//Enable doors
		ToggleDoors( true );
		// Opens the doors instantly to their full off-screen positions.
		UITools.MoveTo( _leftDoorRectTransform, new Vector2( -xDoorTransitionDistance, 0 ) );
		UITools.MoveTo( _rightDoorRectTransform, new Vector2( xDoorTransitionDistance, 0 ) );
		
		if( disableDoors ) {
			ToggleDoors( false );
		}
		
		//Re-Enable interactions
		imageDisabler.SetActive( false );
	}
	private void SnapDoorsClosed() {
		//Enable doors, at zero
		ToggleDoors( true );
		_leftDoorRectTransform.anchoredPosition = Vector2.zero;
		_rightDoorRectTransform.anchoredPosition = Vector2.zero;
	}
	private void ToggleDoors( bool isEnabled ) {
		imageLeftDoor.SetActive( isEnabled );
		imageRightDoor.SetActive( isEnabled );
	}
	private IEnumerator OpenDoorsRoutine() {
		//Setup
		float startTime = Time.realtimeSinceStartup;
		float percentComplete = 0f;
		ToggleDoors( true );
		ToggleDoorLights( false );
		LoadingOverlayUIManager.instance.Close();

		//Animate from 0 to 1, segment the seconds by percent complete
		while( percentComplete < 1f ) {
			// The slide takes 0.1 s less than Door_Animation_Duration, so with 0.9 it finishes in
			// 0.8 s.
			percentComplete = ( Time.realtimeSinceStartup - startTime ) / ( Door_Animation_Duration - 0.1f );
			percentComplete = Mathf.Clamp( percentComplete, 0f, 1f );

			float xPosition = EpicUtils.Clamp( percentComplete * xDoorTransitionDistance, 0f, xDoorTransitionDistance );
			UITools.MoveTo( _leftDoorRectTransform, new Vector2( -xPosition, 0 ) );
			UITools.MoveTo( _rightDoorRectTransform, new Vector2( xPosition, 0 ) );
			
			//Send it!
			yield return null;
		}
		ToggleDoors( false ); //Hide again

		//Re-Enable interactions
		imageDisabler.SetActive( false );
	}
	private IEnumerator CloseDoorsRoutine( bool fadeMusic ) {
		
		//Disable all interactions
		imageDisabler.SetActive( true );
		LoadingOverlayUIManager.instance.Close();
		
		//Slide out the music over the full timer of the scene transition
		if( fadeMusic ) {
			AudioManager.instance.FadeOutMusic( 0.5f );
		}
		
		//Enable doors
		ToggleDoors( true );
		
		float startTime = Time.realtimeSinceStartup;
		// The doors close from where the right door is now, so a half-open door closes in the same
		// time as a fully open one.
		float xTotalDistance = _rightDoorRectTransform.anchoredPosition.x;
		
		//Animate from 0 to 1, segment the seconds by percent complete
		while( _rightDoorRectTransform.anchoredPosition.x > 0 ) {
			float percentComplete = ( Time.realtimeSinceStartup - startTime ) / ( Door_Animation_Duration - 0.1f );
			percentComplete = Mathf.Clamp( percentComplete, 0f, 1f );
			float xPosition = EpicUtils.Clamp( ( 1f - percentComplete ) * xTotalDistance, 0f, xTotalDistance );
			UITools.MoveTo( _leftDoorRectTransform, new Vector2( -xPosition, 0 ) );
			UITools.MoveTo( _rightDoorRectTransform, new Vector2( xPosition, 0 ) );
			
			//Send it!
			yield return null;
		}
	}
	
	private void ToggleDoorLights( bool on ) {
		doorLightAnimator.SetBool( "On", on );
	}
}
