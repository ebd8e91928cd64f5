/*
 * Shows the player's scrap total in a HUD label. Awake subscribes to the beast's scrap-change
 * event, which rewrites the label, and to the new-game load event, which opens the panel; the
 * panel starts closed. Close deactivates the object, while Hide and Show only change the canvas
 * group alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScrapUIManager : MonoBehaviour
{
	public TextMeshProUGUI textScrap;
	public CanvasGroup canvasGroup;

	private static ScrapUIManager _instance;
	public static ScrapUIManager instance 
	{ 
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		Beast.onScrapChange += HandleEvent_Beast_ScrapChange;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;

		Close();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
		Show();
	}

	public void Show()
	{
		canvasGroup.alpha = 1;
	}

	public void Hide()
	{
		canvasGroup.alpha = 0;
	}

	private void HandleEvent_Beast_ScrapChange(int newScrap, int oldScrap)
	{
		// Only the new value is used; for example, 12345 becomes sprite 0 followed by the
		// comma-formatted 12,345.
		textScrap.text = "<sprite=0>" + EpicUtils.addCommas(newScrap);
	}

	private void HandleLoad_NewGame()
	{
		Open();
	}

}
