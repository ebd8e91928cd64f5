/*
 * Holds game-wide constants: a rank size, a price, string keys for saved values, and enums for
 * beast directions, difficulty levels and target kinds. Keys are SaveFileTag instances that turn
 * into their string wherever a string is expected, so callers write Constants.SaveFileTag.X
 * instead of a string literal.
 */
using UnityEngine;

public static class Constants
{
	public const int Stars_Per_Rank = 5;

	// internal currency game values
	public const int Survival_BioBits_Price = 250;

	public class SaveFileTag
	{
		public string name { get; private set; }
		
		/// <summary>
		/// The constructor is private, so the static fields below are the only instances and the
		/// set of keys is fixed inside this class.
		/// </summary>
		SaveFileTag(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Lets a tag be passed directly where a string is required; a null tag throws here because
		/// its name is read.
		/// </summary>
		public static implicit operator string (SaveFileTag varName)
		{
			return varName.name;
		}

		public static SaveFileTag BioBits = new SaveFileTag("BioBits");

		public static SaveFileTag MusicEnabled = new SaveFileTag("isMusicEnabled");

		public static SaveFileTag SoundEnabled = new SaveFileTag("isSoundEnabled");
		
		public static SaveFileTag BeastHighScores = new SaveFileTag("beastHighScores");
		
		public static SaveFileTag MutationLevels = new SaveFileTag("mutationLevels");
		
		public static SaveFileTag BeastUnlocks = new SaveFileTag("beastUnlocks");
		
		public static SaveFileTag DifficultyCompletion = new SaveFileTag("difficultyCompletion");

		public static SaveFileTag EnemiesKilled = new SaveFileTag("enemiesKilled");

		public static SaveFileTag BeastWins = new SaveFileTag("beastWins");

		public static SaveFileTag BestCombo = new SaveFileTag("bestCombo");
		
		public static SaveFileTag SerumInventory = new SaveFileTag("serumInventory");

		public static SaveFileTag GameVersion = new SaveFileTag("gameVersion");

		public static SaveFileTag TutorialStatus = new SaveFileTag("tutorialStatus");

		public static SaveFileTag CompletedRuns = new SaveFileTag("completedRuns");


		// ads
		public static SaveFileTag AdsWatched = new SaveFileTag("adsWatched");
		public static SaveFileTag AdResetTime = new SaveFileTag("adResetTime");
		public static SaveFileTag DailyRewardTime = new SaveFileTag("dailyReward");
		public static SaveFileTag BioBitsMultiplier = new SaveFileTag("biobitsMultiplier");

		// challenges
		public static SaveFileTag CurrentChallengeIds = new SaveFileTag("currentChallenges");
		public static SaveFileTag ChallengesProgress = new SaveFileTag("challengesProgress");
		public static SaveFileTag NewestChallengeId = new SaveFileTag("newChallengeId");
		public static SaveFileTag ChallengeStars = new SaveFileTag("challengeStars");
		public static SaveFileTag ChallengeRank = new SaveFileTag("challengeRank");
		public static SaveFileTag ChallengeDifficulties = new SaveFileTag("challengeDiffs");
		public static SaveFileTag BestWaves = new SaveFileTag("bestWaves");

	} // define using Constants.SaveFileTag.<name>

	public enum BeastDirection
	{
		UpperLeft = 0,
		UpperRight = 1,
		LowerLeft = 2,
		LowerRight = 3,
		Down = 4
	}

	/// <summary>
	/// Values are spaced by 10 with None below Normal, so an int cast gives -10, 0, 10, 20 or 30;
	/// DifficultyHelper treats None and any unlisted value like Normal.
	/// </summary>
	public enum Difficulty
	{
		None = -10,
		Normal = 0,
		Hard = 10,
		Insane = 20,
		Survival = 30
	}
	
	
	//Tags identifying target objects
	public enum ObjectTag
	{
		/// <summary>
		/// No explicit values, so these are 0 to 3 in declaration order; reordering the members
		/// changes their numeric values.
		/// </summary>
		Enemy,
		Beast,
		BeastWeapon,
		EnemyWeapon
	}

}
