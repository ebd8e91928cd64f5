/*
 * A bar that shrinks its child bar along one axis in proportion to health and follows an owner
 * object, sitting 1.15 units below it.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public GameObject bar;
	public HealthBarOrientation orientation;
	
	public enum HealthBarOrientation
	{
		LeftRight,
		UpDown,
	}
	
	private GameObject _enemyOwner;
	/// <summary>
	/// Holds the full-health size on the chosen axis, read once in Awake, before any health update
	/// rescales the bar.
	/// </summary>
	private float _startScale;
	
	public GameObject enemyOwner { get { return _enemyOwner;} }
	
	#region MonoBehaviour
	
	protected virtual void Awake()
	{
		if (orientation == HealthBarOrientation.LeftRight)
		{
			_startScale = bar.transform.localScale.x;
		}
		else if (orientation == HealthBarOrientation.UpDown)
		{
			_startScale = bar.transform.localScale.y;
		}
	}
	
	protected virtual void OnEnable() {}
	
	protected virtual void Update()
	{
		// With no owner set, the bar stays wherever it was placed.
		if (_enemyOwner != null)
		{
			// Match the x position
			Vector3 pos = transform.localPosition;
			pos.x = _enemyOwner.transform.localPosition.x;
			pos.y = _enemyOwner.transform.localPosition.y - 1.15f;
			transform.localPosition = pos;
		}
	}
	
	#endregion
	
	public void Init(GameObject owner)
	{
		_enemyOwner = owner;
		
		// Resets to full so that a reused bar does not show the last owner's health.
		UpdateHealth(1, 1);
	}
	
	public void UpdateHealth(float health, float maxHealth)
	{
		Vector3 scale = bar.transform.localScale;
		
		if (orientation == HealthBarOrientation.LeftRight)
		{
			// With a start scale of 2, health 150 of 300 gives 1. The maxHealth value must be
			// nonzero.
			scale.x = _startScale * (health / maxHealth);
		}
		else if (orientation == HealthBarOrientation.UpDown)
		{
			scale.y = _startScale * (health / maxHealth);
		}
		
		bar.transform.localScale = scale;
	}
}
