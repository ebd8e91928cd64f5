/*
 * Forwards each animation frame event on this object to the same-named method on the assigned
 * beast, so the beast field must be set before any event fires.
 */
using UnityEngine;

public class BeastFrameEventHelper : MonoBehaviour {

	public Beast beast;

	public void FrameEventPowerEndOfTimeline() {
		beast.FrameEventPowerEndOfTimeline();
	}
	public void FrameEventCreateWeapon() {
		beast.FrameEventCreateWeapon();
	}
	public void FrameEventPower1() {
		beast.FrameEventPower1();
	}
	public void FrameEventPower2() {
		beast.FrameEventPower2();
	}
	public void FrameEventPowerAttackEndOfTimeline() {
		beast.FrameEventPowerAttackEndOfTimeLine();
	}
}
