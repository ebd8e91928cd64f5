using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One row of the mutation shop. Tapping the row opens it to show the description and the buy
/// button, closing the row open before it; buying goes through ConfirmUIManager and raises the
/// mutation's level once confirmed.
/// </summary>
public class ListItemMutation : MonoBehaviour
{
	/// <summary>
	/// An open row is this many closed rows tall.
	/// </summary>
	private const float Open_Height_Multiplier = 2.5f;

	public delegate void BuyMutationEvent(Mutation mutation, ConfirmUIManager.ConfirmFunction function);
	/// <summary>
	/// Raised with the mutation and the function that raises its level, to run once the purchase is
	/// confirmed and paid.
	/// </summary>
	public static BuyMutationEvent onClickBuyMutation;

	public delegate void MutationLevelEvent(Mutation mutation);
	/// <summary>
	/// Raised after a bought level is applied, so the new level can be saved.
	/// </summary>
	public static MutationLevelEvent onMutationLevelChange;

	/// <summary>
	/// The row open now, if any. Opening another row closes this one first.
	/// </summary>
	public static ListItemMutation _activeListItemMutation;

	public EpicButton btnListItem;
	public EpicButton btnBuyMutation;
	public Image imageIcon;
	public TextMeshProUGUI textName;
	public TextMeshProUGUI textDescription;
	public TextMeshProUGUI textPrice;
	public GameObject panelDetails;
	public GameObject panelLevelBlocks;
	public MutationLevelBlock levelBlockPrefab;

	private List<MutationLevelBlock> _levelBlocks;
	private float _closedHeight;

	public Mutation mutation { get; private set; }
	public float currentHeight { get; private set; }
	public bool open { get; private set; }
	public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

	private void Awake()
	{
		btnListItem.onClick += ClickListItem;
		btnBuyMutation.onClick += ClickBuyMutation;
	}

	/// <summary>
	/// Called once per row when the shop is built. One level block is made per level, lit up to the
	/// current level.
	/// </summary>
	public void SetupItem(Mutation newMutation, float rowPixelHeight, int index)
	{
		mutation = newMutation;
		_closedHeight = rowPixelHeight;
		name = "ListItemMutation" + index;

		_levelBlocks = new List<MutationLevelBlock>();
		for (int i = 0; i < mutation.maxLevel; i++)
		{
			MutationLevelBlock block = Instantiate(levelBlockPrefab);
			block.transform.SetParent(panelLevelBlocks.transform, false);
			_levelBlocks.Add(block);

			if (i < mutation.currentLevel)
			{
				block.On();
			}
			else
			{
				block.Off();
			}
		}

		UpdateDetails();
		SnapClose(false);
	}

	/// <summary>
	/// With updateList the shop restacks its rows and keeps this one in view.
	/// </summary>
	public void SnapOpen(bool updateList)
	{
		if (_activeListItemMutation != null && _activeListItemMutation != this)
		{
			_activeListItemMutation.SnapClose(false);
		}
		_activeListItemMutation = this;

		SetOpen(true);

		if (updateList)
		{
			MainShopUIManager.instance.DrawListItems(true, false);
			MainShopUIManager.instance.UpdateScrollList();
		}
	}

	public void SnapClose(bool updateList)
	{
		if (_activeListItemMutation == this)
		{
			_activeListItemMutation = null;
		}

		SetOpen(false);

		if (updateList)
		{
			MainShopUIManager.instance.DrawListItems(false, false);
			MainShopUIManager.instance.UpdateScrollList();
		}
	}

	private void SetOpen(bool isOpen)
	{
		open = isOpen;
		currentHeight = isOpen ? _closedHeight * Open_Height_Multiplier : _closedHeight;
		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, currentHeight);
		panelDetails.SetActive(isOpen);
	}

	/// <summary>
	/// The icon shows locked until the first level is bought; the buy button goes once the last
	/// level is reached.
	/// </summary>
	private void UpdateDetails()
	{
		bool isMaxLevel = mutation.currentLevel >= mutation.maxLevel;
		MutationManager.IconStyle iconStyle = mutation.currentLevel > 0 ? MutationManager.IconStyle.Max : MutationManager.IconStyle.Locked;

		imageIcon.sprite = MutationManager.instance.GetIconById(mutation.mutId, iconStyle);
		textName.text = mutation.name;
		textDescription.text = mutation.GetDescription(!isMaxLevel);
		textPrice.text = isMaxLevel ? "Max" : mutation.priceForNextLevel.addCommas();
		btnBuyMutation.gameObject.SetActive(!isMaxLevel);
	}

	private void ClickListItem(EpicButton btn)
	{
		if (open)
		{
			SnapClose(true);
		}
		else
		{
			SnapOpen(true);
		}
	}

	private void ClickBuyMutation(EpicButton btn)
	{
		if (onClickBuyMutation != null)
		{
			onClickBuyMutation(mutation, RaiseLevel);
		}
	}

	/// <summary>
	/// Runs on Yes, after ConfirmUIManager has taken the price. Buying can open a higher tier, so
	/// the tier buttons are refreshed too.
	/// </summary>
	private void RaiseLevel()
	{
		mutation.currentLevel++;
		_levelBlocks[mutation.currentLevel - 1].On();
		AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.BuyMutation);

		UpdateDetails();
		MainShopUIManager.instance.UpdateTierButtons();

		if (onMutationLevelChange != null)
		{
			onMutationLevelChange(mutation);
		}
	}
}
