/*
 * Button in the ShopCategories group whose locked look is the animator's Alternate flag, set
 * through btnAnimator.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class EpicButtonShopCategory : EpicButton {
	public GameObject imageStar;
	
	protected override void Awake() {
		base.Awake();
		
		SetGroup(BtnGroups.ShopCategories);
	}

	public void ToggleLocked(bool locked) {
		btnAnimator.SetBool("Alternate", locked);
	}
}
