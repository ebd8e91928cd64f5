using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Heart bar for the beast's health; all 15 hearts are built once and then shown, hidden or filled
/// as health changes.
/// </summary>
public class HealthBarUIManager : MonoBehaviour {

	/// <summary>
	/// Upper limit on hearts; a maxHealth above 15 shows only 15 hearts.
	/// </summary>
	private const int Max_Potential_Health = 15;

	//Define public variables
	public Canvas canvas;

	public GameObject heartLoader;
	public RectTransform heartLoaderRectTransform;
	public GameObject healthHeartPrefab;

	public CanvasGroup canvasGroup;

	//Define private variables
	private List<GameObject> _healthHearts;
	private Rect _healthLoaderRect;
	private float _heartHeight;
	private float _heartWidth;

	//Define Singleton
    private static HealthBarUIManager _instance;
    public static HealthBarUIManager instance {
        get {
            return _instance;
        }
    }
	void Awake() {
		_instance = this;

		//Wire up events
		Beast.onHealthChange += HandleEvent_Beast_HealthChange;
		LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
	}
	void Start() {
		// Hearts are built before Close() deactivates the object, so the health handler always
		// finds all 15 in the list.
		CreateHealthHearts();
		Close();
	}
	public void Close() {
		gameObject.SetActive( false );
	}
	public void Open() {
		gameObject.SetActive( true );
		Show();
	}
	
	public void Show() {
		canvasGroup.alpha = 1f;
	}
	/// <summary>
	/// Hide only clears the alpha, so the bar stays active and keeps getting health updates; Close
	/// deactivates it.
	/// </summary>
	public void Hide() {
		canvasGroup.alpha = 0f;
	}

	//Create hearts
	private void CreateHealthHearts() {

		//Create the empty list
		_healthHearts = new List<GameObject>( Max_Potential_Health );
		
		//Find the hearts dimensions, so they can be arranged along the loader
		Sprite heartSprite = healthHeartPrefab.GetComponent<HealthHeart>().healthHeartFullImage.sprite;
		float iconHeight = heartSprite.rect.height;
		float iconWidth = heartSprite.rect.width;
		float ratio = iconWidth / iconHeight;

		_healthLoaderRect = UITools.GetRectTransformPixelSize( heartLoaderRectTransform );
		_heartHeight = _healthLoaderRect.height;
		// Hearts take the loader's height and keep the sprite's aspect ratio; heart i sits i
		// widths to the right.
		_heartWidth = ratio * _heartHeight;

		for( int i = 0; i < Max_Potential_Health; ++i ) {

			//Create hearts
			GameObject newHeart = Instantiate( healthHeartPrefab );
			newHeart.transform.SetParent( heartLoader.transform, false );

			//Add the heart graphic onto the panel at the correct spot
			Vector2 localPosition = newHeart.GetComponent<RectTransform>().anchoredPosition;
			float offsetX = _heartWidth * i;

			newHeart.GetComponent<RectTransform>().anchoredPosition = new Vector2( localPosition.x + offsetX, localPosition.y );

			//Save to the list
			_healthHearts.Add( newHeart );
		}
	}
	private GameObject GetHealthHeart( int index ) {
		return _healthHearts[ index ];
	}

	//Event handler
	private void HandleLoad_NewGame() {
		Open();
	}

	/// <summary>
	/// Hearts at index maxHealth and above are hidden, those below health are full, and the rest
	/// are empty.
	/// </summary>
	private void HandleEvent_Beast_HealthChange( int health, int maxHealth ) {

		//Activate icons one-by-one based on max health
		for( int i = 0; i < Max_Potential_Health; ++i ) {
			GameObject currHeart = GetHealthHeart( i );
			HealthHeart currHeartScript = currHeart.GetComponent<HealthHeart>();

			//Should the current heart be enabled
			if( i < maxHealth ) {
				//Activate
				if( currHeart.activeSelf == false ) {
					currHeart.SetActive( true );
				}

				//Trigger the appropriate animation
				if( currHeartScript.healthHeartAnimator != null ) {
					currHeartScript.healthHeartAnimator.SetInteger( "CurrentHealth", health );
				}

				//Show full or empty sprite
				if( i < health ) {
					if( !currHeartScript.isFull ) {
						currHeartScript.TransitionToFull();
					}
				} else {
					if( currHeartScript.isFull ) {
						currHeartScript.TransitionToEmpty();
					}
				}

			} else { //Disable
				currHeart.SetActive( false );
			}
		}

		//Change LoaderPosition
		float xCenter = ( ( maxHealth * _heartWidth ) / 2f ) - ( _heartWidth / 2f );
		UITools.MoveTo( heartLoader, new Vector2( -xCenter, 0 ) );
	}
}
