/*
 * A scene singleton that plays one-shot sound effects and a single music track, driven both by
 * direct calls and by game events it subscribes to in Awake. Every effect goes through the private
 * PlaySound, which draws a random volume and pitch between the given bounds. It then routes the
 * sound either to the pitch-free source or to one of two effect sources used in turn. Music always
 * goes through PlayMusic on one source. The fade-out and fade-in coroutines run on real time and
 * share the _musicFadingIn flag, so a starting fade-in makes a running fade-out stop early. The
 * sound and music toggles are restored from save data and raise static events when set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{

	/// <summary>
	/// Returns whichever AudioManager ran Awake last; it is null until one has.
	/// </summary>
	public static AudioManager instance{
		get{ return _instance; }
	}

	public delegate void AudioSettingsEvent(bool newValue);
	public static AudioSettingsEvent onSoundEnabledChange;
	public static AudioSettingsEvent onMusicEnabledChange;

	/// <summary>
	/// Setting this only stores the flag and notifies listeners; PlaySound reads it on every call,
	/// so one-shots that are already playing are not stopped.
	/// </summary>
	public bool isSoundEnabled{
		get{ return _isSoundEnabled; }
		set{ 
			_isSoundEnabled = value; 
			if (onSoundEnabledChange != null){
				onSoundEnabledChange(value);
			}
		}
	}

	/// <summary>
	/// Unlike the sound toggle, this acts on the music source at once. Setting true calls Play on
	/// whatever clip is assigned, even if the music was never paused.
	/// </summary>
	public bool isMusicEnabled{
		get{ return _isMusicEnabled; }
		set{
			_isMusicEnabled = value;

			if (value){
				ResumeMusic();
			}
			else{
				PauseMusic();
			}

			if (onMusicEnabledChange != null){
				onMusicEnabledChange(value);
			}
		}
	}

	[Header("Music")]
	public AudioClip battleMusic;
	public AudioClip mainMenuMusic;
	public AudioClip ambientMusic;
	public AudioClip bossMusic;
	public AudioClip victoryMusic;
	public AudioClip defeatMusic;

	[Header("UI")]
	public AudioClip uiSoundStandard;
	public AudioClip uiSoundBack;
	public AudioClip uiSoundError;
	public AudioClip uiSoundPause;
	public AudioClip uiSoundResume;
	public AudioClip uiSoundStart;
	public AudioClip uiSoundQuit;
	public AudioClip uiSoundClose;
	public AudioClip uiSoundConfirm;
	public AudioClip uiSoundUpgrade;
	public AudioClip uiSoundWater;
	public AudioClip uiSoundPour;
	public AudioClip uiSoundBuyMutation;
	public AudioClip uiSoundMutationLevel;
	public AudioClip uiSoundSlideOpen;
	public AudioClip uiSoundSlideClosed;
	public AudioClip uiSoundChallengeRankUp;
	public AudioClip uiSoundChallengeComplete;
	public AudioClip uiSoundChallengeStar;

	[Header("Damage Sounds")]
	public List<AudioClip> genericEnemyHitClips;
	public AudioClip genericEnemyCritClip;
	public AudioClip genericWeaponHitClip;
	public AudioClip zeroDamageClip;
	public AudioClip poisonDeathClip;

	[Header("Misc Sounds")]
	public AudioClip beastPowerReady;
	public AudioClip alarmClip;
	public AudioClip lightningClip;
	public AudioClip explodeClip;
	public AudioClip missileClip;
	public AudioClip shieldClip;
	public AudioClip iceShatterClip;

	private bool _isSoundEnabled;
	private bool _isMusicEnabled;
	private bool _musicFadingIn;

	/// <summary>
	/// The two effect sources take Normal sounds in turn, so the pitch set for one sound lands on
	/// the other source than the previous sound used.
	/// </summary>
	private List<AudioSource> _effectSources;
	private AudioSource _musicSource;
	/// <summary>
	/// PlaySound never sets a pitch on this source, so sounds routed here keep whatever pitch the
	/// source already has.
	/// </summary>
	private AudioSource _pitchFreeSource;
	private int _effectSourceIndex; //the index of the audiosource we will use

	/// <summary>
	/// None and UNUSED have no case in PlayUISound; they fall through to default and play nothing.
	/// </summary>
	public enum UISoundTypes
	{
		Standard,
		Back,
		Error,
		Pause,
		Quit,
		Close,
		Confirm,
		Upgrade,
		None,
		UNUSED,
		Start,
		Water,
		Pour,
		BuyMutation,
		SlideOpen,
		SlideClosed,
		MutationLevel,
		Resume,
		ChallengeComplete,
		ChallengeRankUp,
		ChallengeStar
	}
	public enum PlaybackType
	{
		PitchFree, //pitch free audiosources are for sounds that do not scale to time (sounds during pause/resume)
		Normal
	}
	
	private static AudioManager _instance;
	void Awake()
	{
		_instance = this;

		WaveManager.onTutorialStart += HandleEvent_WaveManager_TutorialStart;
		WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
		WaveManager.onWaveStart += HandleEvent_WaveManager_WaveStart;
		GameManager.onGameOver += HandleEvent_GameManager_GameOver;
		SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
		Enemy.onDeath += HandleEvent_Enemy_Death;

		// Needs at least four AudioSource components on this GameObject, taken in GetComponents
		// order; with fewer, indexing the array throws.
		AudioSource[] sources = GetComponents<AudioSource>();
		_musicSource = sources[0]; //the first source is the music
		_pitchFreeSource = sources[1];
		_effectSourceIndex = 0; //start with the first effect source
		_effectSources = new List<AudioSource>();
		_effectSources.Add(sources[2]); //third and fourth sources are the effect sources
		_effectSources.Add(sources[3]);
		_musicSource.loop = true;
	}

	public AudioClip GetRandomEnemyHitClip()
	{
		// Each call may return a different clip from genericEnemyHitClips.
		return EpicRandom.GetRandomElementOfList(genericEnemyHitClips);
	}
	
	//Sound Effects
	public void PlaySound(AudioClip clip)
	{
		// This overload plays at a fixed volume of 1 on the pitch-free source.
		if (clip == null)
			return;

		// The pitch bounds are ignored on the PitchFree path, and equal volume bounds of 1 give
		// exactly volume 1.
		PlaySound(clip, AudioManager.PlaybackType.PitchFree, 1, 1, 1, 1); 
	}
	
	/// <summary>
	/// Only a volume range is given, so the sound still goes to the pitch-free source; equal bounds
	/// such as 0.8 and 0.8 give a fixed volume.
	/// </summary>
	public void PlaySound(AudioClip clip, float lowVol, float hiVol){
		if (clip == null)
			return;
		
		PlaySound(clip, AudioManager.PlaybackType.PitchFree, lowVol, hiVol, 1, 1);
	}
	
	/// <summary>
	/// Passing pitch bounds is what selects Normal playback on the alternating effect sources.
	/// </summary>
	public void PlaySound(AudioClip clip, float lowVol, float hiVol, float lowPitch, float hiPitch){
		if (clip == null)
			return;
		PlaySound(clip, AudioManager.PlaybackType.Normal, lowVol, hiVol, lowPitch, hiPitch);
	}
	
	// Handles randomizing
	private void PlaySound(AudioClip clip, AudioManager.PlaybackType type, float lowVol, float hiVol, float lowPitch, float hiPitch)
	{
		// Checking the toggle here makes every public overload respect it.
		if (!isSoundEnabled){
			return;
		}
		if (clip == null)
			return;
		// Both values are drawn even on the PitchFree path, where randomPitch is then discarded.
		float randomVolume = EpicRandom.Range(lowVol, hiVol);
		float randomPitch = EpicRandom.Range(lowPitch, hiPitch);
		
		switch (type)
		{
			case AudioManager.PlaybackType.Normal:
				AudioSource source = _effectSources[_effectSourceIndex];
				if (source == null)
					return;
				source.pitch = randomPitch;
				source.PlayOneShot(clip, randomVolume);
				// With two sources the index cycles 0, 1, 0: from 1 it becomes (1+1)%2 = 0. A null
				// source returns before this line, so the index stays on that slot.
				_effectSourceIndex = (_effectSourceIndex + 1) % _effectSources.Count; //go to the next effect source
				break;
			case AudioManager.PlaybackType.PitchFree:
				if (_pitchFreeSource == null)
					return;
				_pitchFreeSource.PlayOneShot(clip, randomVolume);
				break;
		}
	}


	/// <summary>
	/// Maps each UI type to its clip and a fixed volume. Resume is the only type played through
	/// Normal playback, at pitch 0.9, so it uses an effect source.
	/// </summary>
	public void PlayUISound(UISoundTypes soundType)
	{
		switch (soundType)
		{
		case UISoundTypes.Standard:
			PlaySound(uiSoundStandard, 0.8f, 0.8f);
			break;
		case UISoundTypes.Back:
			PlaySound(uiSoundBack, 0.8f, 0.8f);
			break;
		case UISoundTypes.Error:
			PlaySound(uiSoundError);
			break;
		case UISoundTypes.Pause:
			PlaySound(uiSoundPause, 0.75f, 0.75f);
			break;
		case UISoundTypes.Resume:
			PlaySound(uiSoundResume, 0.6f, 0.6f, 0.9f, 0.9f);
			break;
		case UISoundTypes.Start:
			PlaySound(uiSoundStart);
			break;		
		case UISoundTypes.Quit:
			PlaySound(uiSoundQuit);
			break;
		case UISoundTypes.Close:
			PlaySound(uiSoundClose);
			break;	
		case UISoundTypes.Confirm:
			PlaySound(uiSoundConfirm);
			break;
		case UISoundTypes.Upgrade:
			PlaySound(uiSoundUpgrade);
			break;
		case UISoundTypes.Water:
			PlaySound(uiSoundWater);
			break;
		case UISoundTypes.Pour:
			PlaySound(uiSoundPour);
			break;
		case UISoundTypes.BuyMutation:
			PlaySound(uiSoundBuyMutation, 0.8f, 0.8f);
			break;
		case UISoundTypes.MutationLevel:
			PlaySound(uiSoundMutationLevel);
			break;
		case UISoundTypes.SlideOpen:
			PlaySound(uiSoundSlideOpen);
			break;
		case UISoundTypes.SlideClosed:
			PlaySound(uiSoundSlideClosed);
			break;
		case UISoundTypes.ChallengeComplete:
			PlaySound(uiSoundChallengeComplete);
			break;		
		case UISoundTypes.ChallengeRankUp:
			PlaySound(uiSoundChallengeRankUp);
			break;
		case UISoundTypes.ChallengeStar:
			PlaySound(uiSoundChallengeStar);
			break;
		default:
			break;
		}
	}

	//Music
	public void PlayAmbientMusic()
	{
		// Both fade-ins start the new clip from silence without fading the current one out, so the
		// current track is cut off.
		FadeInMusic(ambientMusic, 2.5f, 0.5f);
	}

	public void PlayMainMenuMusic()
	{
		FadeInMusic(mainMenuMusic, 0.8f, 1.5f);
	}

	public void PlayBattleMusic()
	{
		// Fades the current track out over 2.2 seconds, then starts the battle clip looping at
		// volume 0.75.
		FadeOutMusicThenPlay(2.2f, battleMusic, true, 0.75f);
	}

	public void PlayBossMusic()
	{
		FadeOutMusicThenPlay(0.5f, bossMusic, true, 0.8f);
	}

	public void PlayDefeatMusic()
	{
		// Uses the defaults, so the defeat clip loops at volume 1; victory passes false and plays
		// once.
		FadeOutMusicThenPlay(0.5f, defeatMusic);
	}

	public void PlayVictoryMusic()
	{
		FadeOutMusicThenPlay(0.5f, victoryMusic, false);
	}

	/// <summary>
	/// Clip, volume and loop are stored even when music is disabled. Turning music on later through
	/// isMusicEnabled then plays this clip at this volume.
	/// </summary>
	public void PlayMusic(AudioClip clip, float volume, bool loop, float delay = 0)
	{
		_musicSource.clip = clip;
		_musicSource.volume = volume;
		_musicSource.loop = loop;

		if (!isMusicEnabled){
			return;
		}
		_musicSource.Stop();
		if (delay > 0){
			_musicSource.PlayDelayed(delay);
		}
		else{
			_musicSource.Play();
		}
	}
	
	public void StopMusic()
	{
		_musicSource.Stop();
	}
	
	public void PauseMusic()
	{
		_musicSource.Pause();
	}
	
	public void ResumeMusic()
	{
		_musicSource.Play();
	}
	
	/// <summary>
	/// Returns at once; the queued clip only starts after the fade-out coroutine ends.
	/// </summary>
	public void FadeOutMusicThenPlay(float fadeOutSeconds = 0.5f, AudioClip queueClip = null, bool loopQueuedClip = true, float newVolume = 1)
	{
		StartCoroutine(FadeOutMusicRoutine(fadeOutSeconds, queueClip, loopQueuedClip, newVolume));
	}
	
	public void FadeOutMusic(float fadeOutSeconds = 0.5f)
	{
		StartCoroutine(FadeOutMusicRoutine(fadeOutSeconds));
	}
	
	IEnumerator FadeOutMusicRoutine(float fadeOutSeconds, AudioClip queueClip = null, bool loopQueuedClip = true, float newVolume = 1)
	{
		// When music is disabled the fade is skipped, and the queued clip is still assigned by
		// PlayMusic without playing.
		if (isMusicEnabled){
			//fade out the old music
			float startTime = Time.realtimeSinceStartup;
			float startVolume = _musicSource.volume;
			// Real time is used so the fade keeps its speed when Time.timeScale is changed, for
			// example while paused.
			while (Time.realtimeSinceStartup - startTime < fadeOutSeconds) //while the music is fading out
			{
				// A fade-in that starts meanwhile ends this loop, leaving the volume to the
				// fade-in.
				if (_musicFadingIn){
					break;
				}
				yield return null;
				
				// The ramp is linear. For startVolume 0.8, 1.1 s into a 2.2 s fade: 0.8 - 0.8*0.5
				// = 0.4. Max keeps the last frame, which can overshoot the duration, from going
				// below 0.
				_musicSource.volume = Mathf.Max(0, startVolume - (startVolume * ((Time.realtimeSinceStartup - startTime) / fadeOutSeconds))); //adjust the fadeoutclip's volume
			}
		}

		// Skipped during a fade-in so the newly started track is not stopped.
		if (!_musicFadingIn){
			_musicSource.Stop(); //stop fade out music
		}
		
		//play queued music if there is any
		if (queueClip != null)
		{
			// The queued clip starts straight at newVolume, with no fade-in.
			PlayMusic(queueClip, newVolume, loopQueuedClip);
		}
	} 
	
	
	/*
	SETTING THE VOLUME OF THE NEW CLIP TO 0 FIRST IN CASE THERE WAS OLD MUSIC
	*/
	public void FadeInMusic(AudioClip clip, float endVolume = 1.0f, float fadeInSeconds = 1f)
	{
		// A request for the clip that is already playing does nothing, so repeated calls do not
		// restart it.
		if (_musicSource.isPlaying && _musicSource.clip == clip){
			return;
		}

		// Starts the clip at volume 0 for the coroutine to ramp up. If music is disabled,
		// PlayMusic only stores the clip and the coroutine sets endVolume at once.
		PlayMusic(clip, 0, true);
		StartCoroutine(FadeInMusicRoutine(endVolume, fadeInSeconds));
		
		
	}
	
	IEnumerator FadeInMusicRoutine(float endVolume, float fadeInSeconds)
	{
		// The flag stays set for the whole ramp; FadeOutMusicRoutine reads it on each frame.
		_musicFadingIn = true;
		if (isMusicEnabled){
			float startTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - startTime < fadeInSeconds) //while the music is fading in
			{
				yield return null;
				// For the main menu (endVolume 0.8 over 1.5 s), 0.75 s in gives 0.8*0.5 = 0.4. Min
				// caps the overshooting last frame.
				_musicSource.volume = Mathf.Min(endVolume, (endVolume * ((Time.realtimeSinceStartup - startTime) / fadeInSeconds))); //adjust the music volume
			}
		}
		// Lands exactly on endVolume even when the last frame fell short or the ramp was skipped.
		_musicSource.volume = endVolume;
		_musicFadingIn = false;
	}
	
	void HandleEvent_WaveManager_TutorialStart(int wave)
	{
		PlayAmbientMusic();
	}

	void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies)
	{
		// The alarm plays only when the tutorial's dead-enemy count is exactly 4.
		if (deadEnemies == 4)
			PlaySound(alarmClip);
	}

	void HandleEvent_WaveManager_WaveStart(int wave)
	{
		// Only wave 1 starts battle music; later waves leave the track running.
		if (wave == 1)
			PlayBattleMusic();
	}

	void HandleEvent_GameManager_GameOver(bool didWin)
	{
		if (didWin)	
			PlayVictoryMusic();
		else
			PlayDefeatMusic();
	}

	void HandleEvent_Enemy_Death(DelegateParams.EnemyDeath deathParams)
	{
		// A null deathClip is ignored by PlaySound. Death sounds use Normal playback with pitch
		// 0.6 to 1.25.
		PlaySound(deathParams.enemy.deathClip, 0.5f, 0.7f, 0.6f, 1.25f);
	}

	void HandleEvent_SaveManager_LoadSaveDataComplete(SaveBlob blob)
	{
		// Assigning through the properties fires the change events and pauses or resumes the
		// music. LoadOk then reports back to SaveManager.
		isSoundEnabled = blob.isSoundEnabled;
		isMusicEnabled = blob.isMusicEnabled;
		SaveManager.instance.LoadOk();
	}

}
