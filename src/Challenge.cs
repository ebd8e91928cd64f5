/*
 * Describes one challenge: a behavior to perform a required number of times, with an optional
 * behavior value, star reward, rank and difficulty floor, and an optional single-run or
 * single-wave scope. The constructor stores the settings, copies the lowest difficulty into the
 * settable difficultyRequired and resets progress to zero. It then logs errors for inconsistent
 * settings without rejecting them. GetDescription builds display text from a behavior phrase
 * followed by a scope suffix and a difficulty suffix. Progress is never advanced in this class.
 */
using UnityEngine;

public class Challenge {

	#region Categories
	/// <summary>
	/// Grouping tag only; nothing in this class reads the category.
	/// </summary>
	public enum Category {
		Stats,
		Enemy,
		Technical,
		Mutation,
		Damage,
		Progress,
		Destroy,
		Tutorial
	}
	#endregion

	#region Behaviors
	/// <summary>
	/// The behavior necessary to complete the challenge (multiple challenges can share the same behavior)
	/// </summary>
	public enum Behavior {
		/// <summary>
		/// None has no description case, so its text is only the scope and difficulty suffixes.
		/// </summary>
		None,
		DestroyAnyEnemy,
		DestroySpecificEnemy,
		/// <summary>
		/// The two upgrade behaviors also lack description cases and produce only the suffixes.
		/// </summary>
		DestroyAnyUpgrade,
		DestroySpecificUpgrade,
		TotalScrap,
		ScrapSingleEnemy,
		StatMaxHealth,
		ApplyStatusEffect,
		GainHealth,
		Combo,
		ReachWave,
		Escape,
		EscapeAttempts,
		CriticalHits,
		DamageTotal,
		DamageSingleHit,
		UseBeastPower,
		UseSerum,
		LightningHits,
		FlyMutation,
		MaxedMutation,
		Rampage,
		FullCombo,
		WaveNoPower,
		UpgradedMutation,
		HitBombs,
		WaveLowHealth,
		WaveMaxHealth,
		UseSpecificSerum,
		WaveLowCombo,
		WaveNoDamage
	}
	#endregion
	#region Properties
	public int id { get; private set; }
	public Category category { get; private set; }
	public Behavior behavior { get; private set; }
	/// <summary>
	/// Meaning depends on the behavior: a threshold such as combo size or wave number, or an enum
	/// value cast to EnemyType, StatusEffect or SerumId in GetDescription.
	/// </summary>
	public int behaviorValue { get; private set; }
	/// <summary>
	/// Expected to be 1 to 3; VerifyChallenge logs an error otherwise.
	/// </summary>
	public int stars { get; private set; }
	/// <summary>
	/// The count required for the behaviors ex: KillCount / KillCountRemaining
	/// </summary>
	public int requiredCount { get; private set; }
	/// <summary>
	/// Defaults to 1 and is not read in this class.
	/// </summary>
	public int requiredRank { get; private set; }
	public Constants.Difficulty lowestDifficulty { get; private set; }
	/// <summary>
	/// Starts equal to lowestDifficulty but stays publicly settable; VerifyChallenge checks it only
	/// once, in the constructor.
	/// </summary>
	public Constants.Difficulty difficultyRequired { get; set; }
	/// <summary>
	/// If both scope flags are true, an error is logged and GetDescription shows the single-escape
	/// wording.
	/// </summary>
	public bool inSingleRun { get; private set; }
	public bool inSingleWave { get; private set; }
	public int progress { get; set; }
	#endregion
	#region Constructors
	public Challenge(
		int id, Category category, Behavior behavior, int behaviorValue,
		int stars, int requiredCount, int requiredRank = 1, bool inSingleRun = false,
		bool inSingleWave = false, Constants.Difficulty lowestDifficulty = Constants.Difficulty.None
	) {
		this.id = id;
		this.category = category;
		this.behavior = behavior;
		this.behaviorValue = behaviorValue;
		this.stars = stars;
		this.requiredCount = requiredCount;
		this.requiredRank = requiredRank;
		this.lowestDifficulty = lowestDifficulty;
		// The required difficulty starts at the lowest allowed value.
		this.difficultyRequired = lowestDifficulty;
		this.inSingleRun = inSingleRun;
		this.inSingleWave = inSingleWave;
		progress = 0;
		// Runs last, so every field it checks is already assigned; problems are only logged and
		// the object is still built.
		VerifyChallenge();
	}
	#endregion

	public string GetDescription() {
		string description = string.Empty;
		// Single escape takes priority over single wave when both are set.
		if(inSingleRun) {
			description = " in a single escape";
		}
		else if(inSingleWave) {
			description = " in a single wave";
		}
		if(difficultyRequired != Constants.Difficulty.None) {
			// Appends the difficulty's enum name followed by a plus, meaning that level or higher.
			description += " on " + difficultyRequired + "+";
		}
		string behaviorDescription = string.Empty;
		// A behavior without a case leaves behaviorDescription empty, so the result is just the
		// suffixes.
		switch(behavior) {
			case Behavior.DestroyAnyEnemy:
				behaviorDescription = "Destroy " + EpicUtils.addCommas(requiredCount) + " bots";
			break;
			case Behavior.DestroySpecificEnemy:
				// Casting behaviorValue to EnemyType prints that enum value's name in the text.
				behaviorDescription = "Destroy " + requiredCount + " " + (EnemyManager.EnemyType)behaviorValue + " bots";
			break;
			case Behavior.UseBeastPower:
				// requiredCountString adds nothing for a count of 1; for 3 it adds " 3 times".
				behaviorDescription = "Use your Beast Power" + requiredCountString;
			break;
			case Behavior.EscapeAttempts:
				behaviorDescription = "Make " + requiredCount + " escape attempts";
			break;
			case Behavior.Escape:
				behaviorDescription = "Escape the lab" + requiredCountString;
			break;
			case Behavior.TotalScrap:
				behaviorDescription = "Gather " + EpicUtils.addCommas(requiredCount) + " Scrap";
			break;
			case Behavior.Combo:
				// Example: behaviorValue 10, requiredCount 3 and inSingleRun true give "Reach a
				// 10-bot Combo 3 times in a single escape".
				behaviorDescription = "Reach a " + behaviorValue + "-bot Combo" + requiredCountString;
			break;
			case Behavior.ReachWave:
				behaviorDescription = "Reach Wave " + behaviorValue + " or higher" + requiredCountString;
			break;
			case Behavior.UseSerum:
				behaviorDescription = "Use " + requiredCount + " Serums";
			break;
			case Behavior.ScrapSingleEnemy:
				behaviorDescription = "Gather " + behaviorValue + " Scrap from a single bot" + requiredCountString;
			break;
			case Behavior.StatMaxHealth:
				behaviorDescription = "Increase your Max Health to " + behaviorValue;
			break;
			case Behavior.GainHealth:
				behaviorDescription = "Gain " + requiredCount + " Health";
			break;
			case Behavior.CriticalHits:
				behaviorDescription = "Deal " + requiredCount + " Critical hits";
			break;
			case Behavior.DamageTotal:
				behaviorDescription = "Deal " + EpicUtils.addCommas(requiredCount) + " Damage to bots";
			break;
			case Behavior.DamageSingleHit:
				behaviorDescription = "Deal " + behaviorValue + " Damage in a single hit to " + requiredCount + " bot(s)";
			break;
			case Behavior.LightningHits:
				behaviorDescription = "Hit " + requiredCount + " bots with Lightning";
			break;
			case Behavior.FlyMutation:
				behaviorDescription = "Choose a Fly-related Mutation" + requiredCountString;
			break;
			case Behavior.Rampage:
				behaviorDescription = "Get a " + behaviorValue + "-bot Rampage" + requiredCountString;
			break;
			case Behavior.UpgradedMutation:
				behaviorDescription = "Pick " + requiredCount + " upgraded Mutation(s) while escaping";
			break;
			case Behavior.HitBombs:
				behaviorDescription = "Knock away " + requiredCount + " Bombs";
			break;
			case Behavior.MaxedMutation:
				behaviorDescription = "Pick " + requiredCount + " max-level Mutation(s) while escaping";
			break;
			case Behavior.WaveLowHealth:
				// These two texts ignore both requiredCount and behaviorValue.
				behaviorDescription = "Complete a wave while at 1 Health";
			break;
			case Behavior.WaveMaxHealth:
				behaviorDescription = "Complete a wave while at max Health";
			break;
			case Behavior.ApplyStatusEffect:
				behaviorDescription = "Apply a " + (Enemy.StatusEffect)behaviorValue + " effect to " + requiredCount + " bots";
			break;
			case Behavior.UseSpecificSerum:
				behaviorDescription = "Use " + requiredCount + " " + (Serum.SerumId)behaviorValue + " Serums";
			break;
			case Behavior.FullCombo:
				behaviorDescription = "Complete " + requiredCount + " Wave(s) without losing your Combo";
			break;
			case Behavior.WaveNoPower:
				behaviorDescription = "Complete " + requiredCount + " Wave(s) without using your Beast Power";
			break;
			case Behavior.WaveLowCombo:
				// Here behaviorValue is the combo ceiling, not a count.
				behaviorDescription = "Complete " + requiredCount + " Wave(s) without your Combo exceeding " + behaviorValue;
			break;
			case Behavior.WaveNoDamage:
				behaviorDescription = "Complete " + requiredCount + " Wave(s) without taking any damage";
			break;
		}
		// Example: UseSerum with requiredCount 5 and inSingleRun true returns "Use 5 Serums in a
		// single escape".
		return behaviorDescription + description;
	}
	#region Private
	private string requiredCountString {
		get {
			// Only exactly 1 gives the empty string; zero or negative counts still get the " N
			// times" form.
			return requiredCount == 1 ? string.Empty : " " + requiredCount + " times";
		}
	}
	private void VerifyChallenge() {
		// Each check only logs through Debug.LogError and never throws.
		if(inSingleRun && inSingleWave) {
			Debug.LogError("Challenge ID " +id+ ": Requires completion in both single wave and single run.");
		}
		// Compares the enums' underlying numeric values, so difficulty order follows those values
		// in Constants.Difficulty.
		if(lowestDifficulty > difficultyRequired) {
			Debug.LogError("Challenge ID " + id + ": Difficulty required is lower than Lowest Difficulty");
		}
		// Inclusive range; 0 or 4 stars trigger the error.
		if(stars < 1 || stars > 3) {
			Debug.LogError("Challenge ID " + id + ": Stars must be between 1 and 3");
		}
	}
	#endregion
}
