/*
 * Runs the mutation shop screen, which is a column of five tier buttons beside a scrolling list of
 * mutation items. When the mutation manager reports that loading is done, one list item is created
 * for each mutation and kept. After that, choosing a tier only switches which items are active,
 * resizes the scroll panel and stacks the active items from the top down. Opening the screen asks
 * the remembered tier's button to simulate a click. Awake wires each button's onClick to
 * ChangeTier, which refreshes the locked panel and the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class MainShopUIManager : MonoBehaviour
{

	// Represents the number of Mutations the player can see at once in the scroll area
	private const int Vertical_Mutations_Per_Screen = 9;
	/// <summary>
	/// Category buttons are square, each 1/7 of the category column. At a height of 1080 that is
	/// 955.8 / 7 ≈ 136.5 px, so the five buttons fill five of the seven slots.
	/// </summary>
	private const int Vertical_Shop_Categories_Per_Screen = 7;
	/// <summary>
	/// At 1920 px wide, the list panel gets (1920 - 136.5) * 0.99 ≈ 1765.6 px.
	/// </summary>
	private const float Scroll_Column_Percent_Of_Screen_Width_Buffer = .01f; //to prevent ScrollRect element from overlapping the shop categories panel
	private const float Scroll_Column_Percent_Of_Screen_Height = .885f;
	private const float Category_Column_Percent_Of_Screen_Height = .885f; //similarly, but for category buttons

	public GameObject listItemMutationPrefab;
	public GameObject panelListItemMutations;
	public GameObject panelShopCategories;
	public GameObject panelMutations;
	public GameObject panelLocked;
	public TextMeshProUGUI textLockedDetails;
	public EpicButtonShopCategory btnTier0;
	public EpicButtonShopCategory btnTier1;
	public EpicButtonShopCategory btnTier2;
	public EpicButtonShopCategory btnTier3;
	public EpicButtonShopCategory btnTier4;
	/// <summary>
	/// Every item created on load. Items are never removed, only activated or deactivated.
	/// </summary>
	private List<ListItemMutation> _listAllItemMutations;
	/// <summary>
	/// Items of the current tier in creation order, rebuilt only when DrawListItems is called with
	/// redraw set.
	/// </summary>
	private List<ListItemMutation> _listCurrentItemMutations;

	private float _optionPixelHeight;
	private float _totalScrollPanelHeight;
	private float _scrollAreaPixelHeight; //total drawable height (in pixels) of the ScrollPanel

	public enum ShopCategories
	{
		Tier0,
		Tier1,
		Tier2,
		Tier3,
		Tier4
	}
	/// <summary>
	/// Cast to int, this is compared with mutation.shopTier and with the highest buyable tier, so
	/// the enum order must match the tier numbers.
	/// </summary>
	private ShopCategories _currentCategory;

	private static MainShopUIManager _instance;
	public static MainShopUIManager instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Indexing an empty list throws, so callers must check Count first, as ChangeTier does.
	/// </summary>
	public ListItemMutation firstListItemMutation
	{
		get { return _listCurrentItemMutations[0]; }
	}


	/// <summary>
	/// With highest buyable tier 1 and Tier2 selected, 1 &lt; 2 gives locked.
	/// </summary>
	private bool isCurrentCategoryLocked
	{
		get
		{
			int highestBuyableTier = MutationManager.instance.GetHighestBuyableMutationTier();
			int selectedTier = (int)_currentCategory;
			return highestBuyableTier < selectedTier;
		}
	}

	private void Awake()
	{
		_instance = this;

		GameHubUIManager.onClickBeasts += HandleClick_GameHub_Beasts;
		GameHubUIManager.onClickShop += HandleClick_GameHub_Shop;
		GameHubUIManager.onClickSettings += HandleClick_GameHub_Settings;

		btnTier0.onClick += ClickTier0;
		btnTier1.onClick += ClickTier1;
		btnTier2.onClick += ClickTier2;
		btnTier3.onClick += ClickTier3;
		btnTier4.onClick += ClickTier4;

		MutationManager.onMutationLoadComplete += HandleEvent_MutationManager_MutationLoadComplete;

		_currentCategory = ShopCategories.Tier0;

		// Sizing depends only on Screen dimensions, so it can run before any mutation data exists.
		SetShopCategoryButtonsSizeAndPosition();

		_listAllItemMutations = new List<ListItemMutation>();
		_listCurrentItemMutations = new List<ListItemMutation>();

		// Clears whatever children the list panel holds before the load handler adds real items.
		EpicUtils.DestroyAllChildren(panelListItemMutations);
		panelLocked.SetActive(false);
		// Leaves the screen hidden until a shop click calls Open. The static event subscriptions
		// above stay active while it is hidden.
		Close();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		// The object is activated first, then the list is refreshed for the remembered category,
		// then the locks and stars are updated.
		gameObject.SetActive(true);
		OpenCurrentCategory();
		UpdateTierButtons();

		//tutorial
		TutorialManager.instance.ShowMutationShopTutorial();
	}

	/// <summary>
	/// Tiers 0 and 1 are always unlocked, and tier n (from 2 to 4) is locked while the highest
	/// buyable tier is below n. With highest 2, tiers 3 and 4 are locked. A star shows on each tier
	/// that is fully upgraded.
	/// </summary>
	public void UpdateTierButtons()
	{
		int highestBuyableTier = MutationManager.instance.GetHighestBuyableMutationTier();
		btnTier0.ToggleLocked(false);
		btnTier1.ToggleLocked(false);
		btnTier2.ToggleLocked(highestBuyableTier < 2);
		btnTier3.ToggleLocked(highestBuyableTier < 3);
		btnTier4.ToggleLocked(highestBuyableTier < 4);

		btnTier0.imageStar.SetActive(MutationManager.instance.IsTierFullyUpgraded(0));
		btnTier1.imageStar.SetActive(MutationManager.instance.IsTierFullyUpgraded(1));
		btnTier2.imageStar.SetActive(MutationManager.instance.IsTierFullyUpgraded(2));
		btnTier3.imageStar.SetActive(MutationManager.instance.IsTierFullyUpgraded(3));
		btnTier4.imageStar.SetActive(MutationManager.instance.IsTierFullyUpgraded(4));
	}

	/// <summary>
	/// The text is rebuilt even when the panel is hidden. With 1 mutation left on Tier2 it reads
	/// "Unlock 1 more Mutation to access Advanced Mutations!".
	/// </summary>
	private void UpdateLockedPanel()
	{
		int selectedTier = (int)_currentCategory;
		panelLocked.SetActive(isCurrentCategoryLocked);
		int mutsLeft = MutationManager.instance.GetMutationsNeededToAccessTier(selectedTier);
		string locksText = "Unlock " + mutsLeft + " more " + (mutsLeft == 1 ? "Mutation" : "Mutations") + " to access " + GetNameByShopCategory(_currentCategory) + " Mutations!";
		// Needs a FontSizer_TMP component on the text object.
		textLockedDetails.gameObject.GetComponent<FontSizer_TMP>().UpdateText(locksText);
	}

	private void ClickTier0(EpicButton btn)
	{
		ChangeTier(ShopCategories.Tier0);
	}
	private void ClickTier1(EpicButton btn)
	{
		ChangeTier(ShopCategories.Tier1);
	}
	private void ClickTier2(EpicButton btn)
	{
		ChangeTier(ShopCategories.Tier2);
	}
	private void ClickTier3(EpicButton btn)
	{
		ChangeTier(ShopCategories.Tier3);
	}
	private void ClickTier4(EpicButton btn)
	{
		ChangeTier(ShopCategories.Tier4);
	}

	/// <summary>
	/// First the category is set, then the locked panel, then a redraw that filters and collapses
	/// every item. Only after that is the first item expanded, and only when the tier is unlocked
	/// and has items.
	/// </summary>
	private void ChangeTier(ShopCategories newTier)
	{
		_currentCategory = newTier;
		UpdateLockedPanel();
		DrawListItems(false, true);

		if (!isCurrentCategoryLocked && _listCurrentItemMutations.Count > 0)
			firstListItemMutation.SnapOpen(true);
	}

	private void HandleClick_GameHub_Shop()
	{
		Open();
	}
	
	private void HandleClick_GameHub_Beasts()
	{
		Close();
	}
	
	private void HandleClick_GameHub_Settings()
	{
		Close();
	}

	private void HandleEvent_MutationManager_MutationLoadComplete()
	{
		Dictionary<int, Mutation> dicMuts = MutationManager.instance.GetAllMutations();

		_scrollAreaPixelHeight = Screen.height * Scroll_Column_Percent_Of_Screen_Height;
		// Both values use Screen.height at load time, and they fix the size of every item and of
		// the scroll panel.
		_optionPixelHeight = Mathf.Floor(_scrollAreaPixelHeight / Vertical_Mutations_Per_Screen);

		int i = 0;

		//create a list item for each mutation
		foreach (KeyValuePair<int, Mutation> entry in dicMuts)
		{
			Mutation mut = entry.Value;
			// Items are created in dictionary enumeration order, and i passes each item's index in
			// that order to SetupItem.
			GameObject listItemGO = Instantiate(listItemMutationPrefab);
			listItemGO.transform.SetParent(panelListItemMutations.transform);
			// SetParent keeps world position by default, so the scale is reset to one after
			// reparenting.
			listItemGO.transform.localScale = Vector3.one;
			ListItemMutation listItem = listItemGO.GetComponent<ListItemMutation>();
			listItem.SetupItem(mut, _optionPixelHeight, i);
			_listAllItemMutations.Add(listItem);
			i++;
		}
		// Builds the first filtered list for Tier0, or for whichever tier is selected by then.
		DrawListItems(false, true);
	}


	/// <summary>
	/// Has no default branch, so a value outside the five tiers does nothing.
	/// </summary>
	private void OpenCurrentCategory()
	{
		switch (_currentCategory)
		{
		case ShopCategories.Tier0:
			btnTier0.SimulateClick();
			break;
		case ShopCategories.Tier1:
			btnTier1.SimulateClick();
			break;
		case ShopCategories.Tier2:
			btnTier2.SimulateClick();
			break;
		case ShopCategories.Tier3:
			btnTier3.SimulateClick();
			break;
		case ShopCategories.Tier4:
			btnTier4.SimulateClick();
			break;
		}
	}

	private string GetNameByShopCategory(ShopCategories sc)
	{
		switch (sc)
		{
		case ShopCategories.Tier0:
			return "Starter";
		case ShopCategories.Tier1:
			return "Basic";
		case ShopCategories.Tier2:
			return "Advanced";
		case ShopCategories.Tier3:
			return "Ultra";
		case ShopCategories.Tier4:
			return "Epic";
		default:
			// Only reached for values outside the five declared tiers.
			return string.Empty;
		}
	}

	/// <summary>
	/// With 5 items plus the empty-space element, 6 * 106 = 636. The top edge sits at its anchor
	/// and offsetMin.y becomes -636.
	/// </summary>
	private void UpdateScrollHeight(int elementCount)
	{
		_totalScrollPanelHeight = _optionPixelHeight * elementCount;
		panelListItemMutations.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		panelListItemMutations.GetComponent<RectTransform>().offsetMin = new Vector2(0, -_totalScrollPanelHeight);
	}
		
	public void UpdateScrollList()
	{
	}

	private void SetShopCategoryButtonsSizeAndPosition()
	{
		float categoryPixelHeight = Screen.height * Category_Column_Percent_Of_Screen_Height;
		float catHeight = categoryPixelHeight / Vertical_Shop_Categories_Per_Screen;
		float catWidth = catHeight;

		panelShopCategories.GetComponent<RectTransform>().sizeDelta = new Vector2(catWidth, 0);

		float panelWidthBesideCategories = Screen.width - catWidth;
		float mutationPanelWidth = panelWidthBesideCategories * (1f - Scroll_Column_Percent_Of_Screen_Width_Buffer);
		
		panelMutations.GetComponent<RectTransform>().sizeDelta = new Vector2(mutationPanelWidth, 0);
		
		// Each button is inset k * catHeight from the top, so tier k sits directly under tier k -
		// 1.
		btnTier0.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (catHeight * 0), catHeight);
		btnTier1.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (catHeight * 1), catHeight);
		btnTier2.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (catHeight * 2), catHeight);
		btnTier3.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (catHeight * 3), catHeight);
		btnTier4.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, (catHeight * 4), catHeight);
	}

	/// <summary>
	/// Stacks the current items downward from y 0, each by its currentHeight, so an open item
	/// pushes later items down. With snapOpenListItems set, the whole list panel is also shifted so
	/// an open item stays inside the scroll area.
	/// </summary>
	public void DrawListItems(bool snapOpenListItems, bool redraw)
	{
		float yValue = 0;
		Vector3[] corners = new Vector3[4];

		//cache these instances so we don't have to loop through the entire dictionary all the time
		if (redraw)
		{
			_listCurrentItemMutations.Clear();
			
			foreach (ListItemMutation mutLim in _listAllItemMutations)
			{
				// Every item is collapsed before filtering, so no hidden item keeps an open state.
				mutLim.SnapClose(false);

				if (mutLim.mutation.shopTier == (int)_currentCategory)
				{
					_listCurrentItemMutations.Add(mutLim);
					mutLim.gameObject.SetActive(true);
				}
				else
				{
					mutLim.gameObject.SetActive(false);
				}
			}
			
			// All items were just collapsed, so the shared active item reference is cleared to
			// match.
			ListItemMutation._activeListItemMutation = null;
			//also include the EmptySpace element in height calculations
			UpdateScrollHeight(_listCurrentItemMutations.Count + 1);
		}

		foreach (ListItemMutation lim in _listCurrentItemMutations)
		{
			UITools.MoveTo(lim.gameObject, new Vector2(0, yValue));
			// Heights of 106, 300 and 106 place the items at y 0, -106 and -406.
			yValue -= lim.currentHeight;
			
			lim.rectTransform.GetWorldCorners(corners);
			
			// GetWorldCorners fills corners[0] with the bottom-left corner and corners[1] with the top-left.
			Vector3 bottomScreenPos = Camera.main.WorldToScreenPoint(corners[0]); //corner of item
			Vector3 topScreenPos = Camera.main.WorldToScreenPoint(corners[1]); //other corner of item
			
			//the list item may appear slightly off screen (because it's taller than the screen itself, which would contain the scroll bounds), make the list always snap to the ~visible edge of the list item
			if (lim.open && snapOpenListItems)
			{
				if (topScreenPos.y > _scrollAreaPixelHeight)
				{
					// A top edge at 980 against a 955.8 area gives diff 24.2, and the list moves
					// down by that much.
					float diff = topScreenPos.y - _scrollAreaPixelHeight;
					UITools.Shift(panelListItemMutations, 0, -diff);
				}
				if (bottomScreenPos.y < 0)
				{
					// A bottom edge at -30 moves the list up by 30 so the item's bottom reaches
					// the screen edge.
					UITools.Shift(panelListItemMutations, 0, -bottomScreenPos.y);
				}
			}
		}
	}
}
