/*
 * Avatar button for one beast type, added to the BeastAvatars group in Awake. Its unlock and
 * completion properties read the BeastData that BeastDataManager returns for beastType on every
 * access. When there is no data they report locked, not maxed and Difficulty.None.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class EpicButtonAvatar : EpicButton {
	public BeastManager.BeastType beastType;
	public Sprite colorHead;
	public bool tempLock = false;
	public GameObject imageStar;
	
	public bool isUnlocked {
		get {
			if (beastData != null) {
				return beastData.isUnlocked;
			}

			return false;
		}
	}

	public bool isMaxed {
		get {
			if (beastData != null) {
				// Maxed once the completed difficulty reaches Insane, the hardest difficulty that can be won.
				return beastData.difficultyComplete >= Constants.Difficulty.Insane;
			}

			return false;
		}
	}

	public BeastData beastData {
		get {
			return BeastDataManager.instance.GetBeastDataByType(beastType);
		}
	}

	public Constants.Difficulty difficultyCompleted {
		get {
			if (beastData == null) {
				return Constants.Difficulty.None;
			}
			
			return beastData.difficultyComplete;
		}
	}

	protected override void Awake() {
		base.Awake();

		SetGroup(BtnGroups.BeastAvatars);
	}
	
	/// <summary>
	/// Marks the data unlocked and turns the animator's Alternate flag off; without data nothing
	/// changes, the visuals included.
	/// </summary>
	public void Unlock() {
		if (beastData != null) {
			beastData.isUnlocked = true;
			ShowAsUnlocked();
		}
	}

	public void ShowAsUnlocked() {
		// Uses btnAnimator directly, so it has to be assigned in the inspector.
		btnAnimator.SetBool("Alternate", false);
	}
	
	public void ShowAsLocked() {
		btnAnimator.SetBool("Alternate", true);
	}
}
