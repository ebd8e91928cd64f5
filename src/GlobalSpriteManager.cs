/*
 * Holds one shared sprite, reached through the static instance set in Awake.
 */
using UnityEngine;
public class GlobalSpriteManager : MonoBehaviour {

	public Sprite spriteBioBit;

	private static GlobalSpriteManager _instance;
	public static GlobalSpriteManager instance { get { return _instance; } }

	public void Awake()
	{
		_instance = this;
	}
}
