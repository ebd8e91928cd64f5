using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;

/// <summary>
/// Results screen shown when GameManager raises onGameOver; it starts hidden and
/// ShowGameOverRoutine fills it in step by step.
/// </summary>
public class GameOverUIManager : MonoBehaviour {

	/// <summary>
	/// Score-to-currency rate: 12,345 scrap gives floor(123.45) = 123 BioBits before any doubler.
	/// </summary>
	private const float Biobits_Per_Score = 0.01f;
	/// <summary>
	/// Seconds the leaderboard rank lookup may take before the rank label falls back to "-".
	/// </summary>
	private const int Leader_Rank_Timeout_Seconds = 15;

	//Define public variables
	public GameObject imageVictory;
	public GameObject imageGameOver;
	public TextMeshProUGUI labelScore;
	public TextMeshProUGUI textScore;
	public TextMeshProUGUI labelBioBits;
	public TextMeshProUGUI textBioBits;
	public TextMeshProUGUI textLeaderRank;
	public TextMeshProUGUI textChallengeRank;

	public GameObject imageWaveReached;
	public GameObject imageBestCombo;
	public GameObject imageEnemiesKilled;

	public GameObject labelWaveReached;
	public GameObject labelBestCombo;
	public GameObject labelEnemiesKilled;

	public TextMeshProUGUI textBeast;
	public TextMeshProUGUI textDifficulty;
	public TextMeshProUGUI textWaveReached;
	public TextMeshProUGUI textBestCombo;
	public TextMeshProUGUI textEnemiesKilled;

	public GameObject panelFinalMutations;
	public RectTransform rectTransformFinalMutations;
	public GameObject mutationBarIcon_GameOver;

	public EpicButton btnContinue;
	public EpicButton btnShop;
	public EpicButton btnLeaders;
	public EpicButton btnChallenges;

	//Define private variables
	private IEnumerator _reportHighScoreRoutine_ANDROID;

	//Define events
	public static event GameOverUIEvent onClickContinue;
	/// <summary>
	/// openShop tells the listener whether to land on the shop (true) or the beast select (false)
	/// after returning to the menu.
	/// </summary>
	public delegate void GameOverUIEvent( bool openShop );

	//Define Singleton
	private static GameOverUIManager _instance;
	public static GameOverUIManager instance {
		get {
			return _instance;
		}
	}
	/// <summary>
	/// The singleton is set here, so other managers may only read instance after this Awake has
	/// run.
	/// </summary>
	private void Awake() {
		_instance = this;
		
		//Wire up events
		btnContinue.onClick += ClickContinue;
		btnShop.onClick += ClickShop;
		btnLeaders.onClick += ClickLeaders;
		btnChallenges.onClick += ClickChallenges;

		// Subscribed in Awake, before Close() deactivates the object, so the screen still hears
		// game over while hidden.
		GameManager.onGameOver += HandleEvent_GameManager_GameOver;

		//Close by default
		Close();
	}
	public void Close() {
		ClearMutationsBar();
		// Stops a rank lookup still running when the screen closes, so it cannot write to the
		// label afterwards.
		if( _reportHighScoreRoutine_ANDROID != null ) {
			StopCoroutine( _reportHighScoreRoutine_ANDROID );
		}
		gameObject.SetActive( false );
	}
	public void Open() {
		gameObject.SetActive( true );

		//Hide the ScrapInterface and HealthBar
		ClearMutationsBar();
		ScrapUIManager.instance.Hide();
		HealthBarUIManager.instance.Hide();
	}
	
	private void ClickContinue( EpicButton btn ) {
		//Raise an event for LoadingDoorsUIManager
		if( onClickContinue != null ) {
			onClickContinue( false ); //Open the beast select screen after return to main menu (not the shop)
		}
	}
	private void ClickShop( EpicButton btn ) {
		//Raise an event for LoadingDoorsUIManager
		if( onClickContinue != null ) {
			onClickContinue( true ); //Open the shop after return to main menu (not the beast select)
		}
	}
	private void ClickLeaders( EpicButton btn ) {
		// Without a signed-in Play Games user the button starts sign-in instead of opening the
		// board; the player has to tap again.
		if( PlayGamesPlatform.Instance.IsAuthenticated() ) {
			//Show the leaderboards
			PlayGamesPlatform.Instance.ShowLeaderboardUI( SocialManager.instance.GetLeaderboardForBeast_Android( GameManager.instance.activeBeastClass.beastType ) );
		} else {
			SocialManager.instance.Authenticate();
		}
	}
	private void ClickChallenges( EpicButton btn ) {
		ChallengesUIManager.instance.Open( true, true, true ); //Show active, open panel, and play sounds
	}
	private void HandleEvent_GameManager_GameOver( bool didPlayerWin ) {
		//Open this panel
		Open();

		//Trigger the rest of the game over screen
		StartCoroutine( ShowGameOverRoutine( didPlayerWin ) );
	}

	//Mutation Bar
	private void ClearMutationsBar() {
		EpicUtils.DestroyAllChildren( rectTransformFinalMutations.gameObject );
	}
	/// <summary>
	/// Lays the icons out left to right at the panel's pixel height, then resizes and shifts the
	/// panel so the row is centred on screen.
	/// </summary>
	public void AddMutationsToBar( List<Mutation> listMutations ) {		
		float iconHeight = 0;
		float iconWidth = 0;
		int mutationCount = 0;
		foreach( Mutation currentMutation in listMutations ) {
			//Add to panel
			GameObject mutationIconObj = Instantiate( mutationBarIcon_GameOver );
			mutationIconObj.transform.SetParent( rectTransformFinalMutations.transform, false );
			
			//Find sprite
			Sprite spriteLookup = MutationManager.instance.GetIconById( currentMutation.mutId, MutationManager.IconStyle.Max );
			//Assign the sprite to the current object
			mutationIconObj.GetComponent<Image>().sprite = spriteLookup;
			
			//Compute the icon size at the correct height
			float spriteHeight = spriteLookup.rect.height;
			float spriteWidth = spriteLookup.rect.width;
			
			//Move the icon to the appropriate slot
			Vector2 localPosition = mutationIconObj.GetComponent<RectTransform>().anchoredPosition;
			// Every icon is scaled to the panel height, keeping its sprite's aspect ratio.
			iconHeight = UITools.GetRectTransformPixelSize( rectTransformFinalMutations ).height;
			float ratio = iconHeight / spriteHeight;
			iconWidth = spriteWidth * ratio;
			// Icon n sits n icon-widths from the first; all icons are spaced by the width of the
			// current one, so they line up only when the sprites share an aspect ratio.
			float xAmount = iconWidth * mutationCount;


			mutationIconObj.GetComponent<RectTransform>().anchoredPosition = new Vector2( localPosition.x + xAmount, localPosition.y );
			
			mutationCount++;
		}
		
		//Compute the total width of the icons and then set a margin that centers them on the screen
		float panelWidth = mutationCount * iconWidth;
		// Example: a 1080 px screen with 5 icons of 100 px gives a 500 px row and 290 px of
		// padding on each side.
		float spareWidth = Screen.width - panelWidth;
		float padding = spareWidth / 2f;
		
		rectTransformFinalMutations.SetInsetAndSizeFromParentEdge( RectTransform.Edge.Left, padding, panelWidth );
	}

	//Coroutines


	private IEnumerator ShowGameOverRoutine( bool didPlayerWin ) {
		//Increment the completed run counter
		PlayerManager.instance.completedRuns++;

		//Show appropriate game over image
		imageGameOver.SetActive( !didPlayerWin );
		imageVictory.SetActive( didPlayerWin );

		//Save the player's highwave and win for the current beast
		BeastData data = BeastDataManager.instance.GetBeastDataByType( GameManager.instance.activeBeastClass.beastType );

		int waveReached = WaveManager.instance.currentWave;
		// Best wave and best combo only ever go up; wins and kills add up across runs.
		if( waveReached > data.bestWave ) {
			data.bestWave = waveReached;
		}
		data.wins += ( didPlayerWin ? 1 : 0 );
		int bestCombo = GameManager.instance.activeBeastClass.bestComboThisRun;
		if( bestCombo > data.bestCombo ) {
			data.bestCombo = bestCombo;
		}
		data.enemiesKilled += GameManager.instance.activeBeastClass.enemiesKilledThisRun;

		//Add final mutations
		if( GameManager.instance.activeBeastClass != null ) {
			AddMutationsToBar( GameManager.instance.activeBeastClass.activeMutations );
		}

		//Save the higher score unlock
		int rawScore = GameManager.instance.activeBeastClass.scrap;
		// Raw scrap becomes the score; RecordFinalScore reports whether it beat the stored best
		// for this beast.
		bool newHighscore = BeastDataManager.instance.RecordFinalScore( GameManager.instance.activeBeastClass.beastType, rawScore );

		//Display score
		labelScore.gameObject.SetActive( true );
		if( newHighscore ) {
			labelScore.text = "NEW SCRAP RECORD!";
			textScore.text = "<sprite=IconScrap>" + EpicUtils.addCommas( rawScore );
		} else {
			labelScore.text = "SCRAP COLLECTED";
			textScore.text = "<sprite=IconScrap>" + EpicUtils.addCommas( rawScore );
		}

		//Convert to final currency
		labelBioBits.text = "BIOBITS EARNED";
		// Max keeps negative scrap from taking currency away; the doubler is applied after the
		// floor, so the result is always even.
		int earnedBioBits = Mathf.Max( 0, Mathf.FloorToInt( rawScore * Biobits_Per_Score ) );
		if( PlayerManager.instance.has2xBioBitsMultiplier ) {
			earnedBioBits *= 2;
			textBioBits.text = "<sprite=IconBioBitDoubler>" + EpicUtils.addCommas( earnedBioBits );
		} else {
			textBioBits.text = "<sprite=IconBioBit>" + EpicUtils.addCommas( earnedBioBits );
		}

		//Award final currency
		PlayerManager.instance.totalBioBits += earnedBioBits;
		
		//Send info to analytics
		string eventName = "GameOver";
		var customEvents = new Dictionary<string, object>();
		customEvents.Add( "earnedBioBits", earnedBioBits );
		customEvents.Add( "bestComboThisRun", bestCombo );
		customEvents.Add( "waveReached", waveReached );
		customEvents.Add( "enemiesKilledThisRun", GameManager.instance.activeBeastClass.enemiesKilledThisRun );
		Analytics.CustomEvent( eventName, customEvents );
		
		
		//Display remaining info
		textBeast.gameObject.SetActive( true );
		textBeast.text = GameManager.instance.activeBeastClass.beastData.beastName;
		
		textDifficulty.gameObject.SetActive( true );
		textDifficulty.text = GameManager.instance.currentDifficulty.ToString();
		
		textWaveReached.text = EpicUtils.addCommas( waveReached );
		textBestCombo.text = EpicUtils.addCommas( bestCombo );
		textEnemiesKilled.text = EpicUtils.addCommas( GameManager.instance.activeBeastClass.enemiesKilledThisRun );
		
		panelFinalMutations.SetActive( true );

		//Update the Challenge Manager's internal rankings
		ChallengeManager.instance.CheckForChallengesCompletedBeforeGameOver( didPlayerWin );

		//Show the special challenge panel if the player unlocked one
		if( ChallengeManager.instance.AreAnyChallengesComplete() ) {
			ChallengesUIManager.instance.Open( true, true, false ); //Show active, open panel, and no sounds
		}
		
		//Wait for the panel to close
		while( ChallengesUIManager.instance.gameObject.activeInHierarchy ) {
			yield return null;
		}
		
		//Assume no rank so far
		textLeaderRank.text = "-";
		//Apply the challenge rank in the menu
		textChallengeRank.text = "Rank " + ChallengeManager.instance.challengeRank;
		
		//Report the high score to google
		if( PlayGamesPlatform.Instance.IsAuthenticated() ) {
			// The routine is kept in a field so Close() can stop it.
			_reportHighScoreRoutine_ANDROID = ReportHighScoreRoutine_ANDROID( rawScore );
			yield return StartCoroutine( _reportHighScoreRoutine_ANDROID );
		}
		
		
		
		//Show the tutorial notifications
		if( didPlayerWin ) {
			TutorialManager.instance.ShowVictoryTutorial();
		} else {
			TutorialManager.instance.ShowDefeatTutorial();
		}
		
		yield return null;
	}













	/// <summary>
	/// Reports the score, then asks for the player's own leaderboard entry and shows its rank,
	/// animating dots until it arrives or the timeout runs out.
	/// </summary>
	private IEnumerator ReportHighScoreRoutine_ANDROID( int rawScore ) {
		Debug.Log("START ANDROID HIGHSCORE ROUTINE ----------------");
		
		//Update the interface
		textLeaderRank.text = ".";
		
		//Report with native commands
		
		Social.ReportScore( rawScore, SocialManager.instance.GetLeaderboardForBeast_Android( GameManager.instance.activeBeastClass.beastType ), success => {
			if( success ) {
				Debug.Log( "Score " + rawScore + " reported successfully!" );
			}
		});
		
		
		
		//Get the leaderboard data score
		bool scoreLoaded = false;
		int leaderRank = 0;
		
		// PlayerCentered with a count of 1 asks for the player's own entry only; the callback sets
		// the flags that the loop below polls.
		PlayGamesPlatform.Instance.LoadScores( SocialManager.instance.GetLeaderboardForBeast_Android( GameManager.instance.activeBeastClass.beastType ),
		                                      LeaderboardStart.PlayerCentered,
		                                      1,
		                                      LeaderboardCollection.Public,
		                                      LeaderboardTimeSpan.AllTime,
		                                      ( data ) => {
			if( data.Valid ) {
				// Stale data is accepted, so the rank shown may lag behind the score just
				// reported.
				if( data.Status == ResponseStatus.Success || data.Status == ResponseStatus.SuccessWithStale ) {
					Debug.Log( "CALLBACK FIRES!" );
					Debug.Log( " Title: " + data.Title );
					Debug.Log( " FormattedValue: " + data.PlayerScore.formattedValue );
					Debug.Log( " Rank: " + data.PlayerScore.rank );
					Debug.Log( " Value: " + data.PlayerScore.value );
					Debug.Log( " Status: " + data.Status );
					
					scoreLoaded = true;
					leaderRank = data.PlayerScore.rank;
				}
			}
		} );
		
		//Wait for the score to load
		float updateDotTime = 0;
		int dotCount = 0;
		// Real time is used so the timeout still runs if the game's time scale is 0.
		float startTime = Time.realtimeSinceStartup;
		
		while( scoreLoaded == false ) {
			
			//Timeout if leaderboard score data not found in enough time
			if( Time.realtimeSinceStartup - startTime > Leader_Rank_Timeout_Seconds ) {
				break;
			}
			
			//Animate the dots
			updateDotTime += Time.deltaTime;
			// Steps the dots about three times a second: ".", "..", "...", then back to one dot.
			if( updateDotTime > 0.33f ) {
				updateDotTime = 0;
				dotCount++;
				if( dotCount >= 4 ) {
					dotCount = 1;
				}
				
				switch( dotCount ) {
				case 1: textLeaderRank.text = "."; break;
				case 2: textLeaderRank.text = ".."; break;
				case 3: textLeaderRank.text = "..."; break;
				}
			}
			
			yield return null;
		}
		
		//After the search has finished
		if( scoreLoaded ) { //Found leaderboard data
			textLeaderRank.text = "#" + leaderRank;
		} else { //Timeout
			textLeaderRank.text = "-";
		}
		
		yield return null;
	}
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Same flow as the Android routine, but the rank is worked out from the order of the loaded
	/// scores.
	/// </summary>
	private IEnumerator ReportHighScoreRoutine_IOS( int rawScore ) {
		Debug.Log("START IOS HIGHSCORE ROUTINE ----------------");
		
		//Update the interface
		textLeaderRank.text = ".";

		//Report with native commands
		Social.ReportScore( rawScore, SocialManager.instance.GetLeaderboardForBeast_iOS( GameManager.instance.activeBeastClass.beastType ), success => {
			if( success ) {
				Debug.Log( "Score " + rawScore + " reported successfully!" );
			}
		});
		
		
		
		//Get the leaderboard data score
		bool scoreLoaded = false;
		int leaderRank = 0;

		//Get the score from the service
		string leaderboardName = SocialManager.instance.GetLeaderboardForBeast_iOS( GameManager.instance.activeBeastClass.beastType );
		
		//Find the leaderboard
		ILeaderboard leaderboard = Social.CreateLeaderboard();
		leaderboard.id = leaderboardName;
		// This range is only set on the leaderboard object; the Social.LoadScores call below is
		// given just the id.
		leaderboard.range = new Range( 0, 1000 );  //Rank needs a range
		
		Social.LoadScores( leaderboardName, (scores) => {
			if (scores.Length > 0) {
				Debug.Log("SCORES FOUND: " + scores.Length);
				
				scoreLoaded = true;
				
				//Find rank
				foreach (IScore score in scores) {
					// The rank is the 1-based position of the local user's entry; when the user is
					// not in the list it equals the number of scores.
					leaderRank++;
					if( score.userID == Social.localUser.id ) {
						scoreLoaded = true;
						break;
					}
				}
			}
		});

		//Wait for the score to load
		float updateDotTime = 0;
		int dotCount = 0;
		float startTime = Time.realtimeSinceStartup;
		
		while( scoreLoaded == false ) {
			
			//Timeout if leaderboard score data not found in enough time
			if( Time.realtimeSinceStartup - startTime > Leader_Rank_Timeout_Seconds ) {
				break;
			}
			
			//Animate the dots
			updateDotTime += Time.deltaTime;
			if( updateDotTime > 0.33f ) {
				updateDotTime = 0;
				dotCount++;
				if( dotCount >= 4 ) {
					dotCount = 1;
				}
				
				switch( dotCount ) {
				case 1: textLeaderRank.text = "."; break;
				case 2: textLeaderRank.text = ".."; break;
				case 3: textLeaderRank.text = "..."; break;
				}
			}
			
			yield return null;
		}
		
		//After the search has finished
		if( scoreLoaded ) { //Found leaderboard data
			textLeaderRank.text = "#" + leaderRank;
		} else { //Timeout
			textLeaderRank.text = "-";
		}
		
		yield return null;
	}
}
