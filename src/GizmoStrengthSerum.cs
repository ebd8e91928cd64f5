/*
 * Recycles itself when WaveManager reports the last enemy killed, listening only while enabled so
 * disabled pooled copies do not react.
 */
using UnityEngine;

public class GizmoStrengthSerum : Gizmo {

	protected override void OnEnable() {
		base.OnEnable();
		WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
	}

	protected override void OnDisable() {
		base.OnDisable();
		WaveManager.onLastEnemyKilled -= HandleEvent_WaveManager_LastEnemyKilled;
	}

	private void HandleEvent_WaveManager_LastEnemyKilled() {
		ObjectPool.Recycle(gameObject);
	}
}
