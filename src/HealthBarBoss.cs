/*
 * A boss bar that does not follow an owner. Each time it is enabled, it waits 2.5 seconds and then
 * slides in from beyond the left wall.
 */
using System.Collections;
using UnityEngine;

public class HealthBarBoss : HealthBar
{
	#region MonoBehaviour
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		StartCoroutine(FadeInRoutine());
	}
	
	/// <summary>
	/// Empty, so the base follow-the-owner logic never runs.
	/// </summary>
	protected override void Update() {}
	
	#endregion
	
	private IEnumerator FadeInRoutine()
	{
		yield return new WaitForSeconds(2.5f);
		
		float percent = 1.25f;
		// The factor drops from 1.25 to below 0.87 at 0.3 per second, which takes about 1.3
		// seconds. With a left wall at x -10, the bar moves from -12.5 to about -8.7.
		while (percent >= .87)
		{
			Vector3 newPosition = transform.localPosition;
			newPosition.x = MapManager.instance.GetWallBoundary(MapManager.Wall.Left).x * percent;
			newPosition.y = 0;
			
			transform.localPosition = newPosition;
			
			percent -= Time.deltaTime * .3f;
			yield return null;
		}
	}
}
