/*
 * Shows a vertical stack of icons, one for each mutation selected during a game. Each
 * Mutation.onMutationSelect adds an icon under rectTransformActiveMutations. New-game loads and
 * end-game cleanup destroy the icons and reset the count that sets the next icon's offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class MutationBarUIManager : MonoBehaviour
{

	public RectTransform rectTransformActiveMutations;
	public GameObject mutationBarIcon_Battle;

	/// <summary>
	/// The number of icons added since the last clear. It multiplies the per-icon height to give
	/// the vertical offset.
	/// </summary>
	private int _mutationCount;


	private static MutationBarUIManager _instance;
	public static MutationBarUIManager instance
	{
		get { return _instance; }
	}
	
	private void Awake()
	{
		_instance = this;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
		GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
		Mutation.onMutationSelect += HandleEvent_Mutation_MutationSelect;

		Open();
		// Starts with no icons and a count of zero.
		ClearAllMutations();
	}
	
	private void Open()
	{
		gameObject.SetActive(true);
	}
	

	public void AddMutationToBar(Mutation mutation)
	{
		GameObject mutBar = Instantiate(mutationBarIcon_Battle);
		// Passing false keeps the prefab's local position and size instead of its world placement.
		mutBar.transform.SetParent(rectTransformActiveMutations.transform, false);
		Sprite mutationSprite = MutationManager.instance.GetIconById(mutation.mutId, MutationManager.IconStyle.Max);
		mutBar.GetComponent<Image>().sprite = mutationSprite;
		mutBar.GetComponent<Animator>().SetTrigger("TransitionIn");

		float spriteHeight  = mutationSprite.rect.height;
		float spriteWidth = mutationSprite.rect.width;
		Vector2 pos = mutBar.GetComponent<RectTransform>().anchoredPosition;
		float rectWidth = rectTransformActiveMutations.GetRectTransformPixelSize().width;
		
		// The icon is scaled to the rect's width. With a 100 px rect and a 200x300 sprite, the
		// scale is 0.5, the height is 150, and the third icon (count 2) goes 300 above the
		// prefab's anchored position.
		float resized = rectWidth / spriteWidth;
		float newHeight = spriteHeight * resized;

		float yOffset = newHeight * _mutationCount;
		mutBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, pos.y + yOffset);
		_mutationCount++;
	}

	public void ClearAllMutations()
	{
		EpicUtils.DestroyAllChildren(gameObject);
		// Reset so the next icon starts again at offset 0.
		_mutationCount = 0;
	}

	private void HandleEvent_GameManager_EndGameCleanup()
	{
		ClearAllMutations();
	}

	private void HandleLoad_NewGame()
	{
		ClearAllMutations();
	}

	private void HandleEvent_Mutation_MutationSelect(Mutation mutation)
	{
		AddMutationToBar(mutation);
	}
}
