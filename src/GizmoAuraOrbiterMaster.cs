/*
 * A gizmo with no behaviour of its own; everything comes from Gizmo.
 */
using UnityEngine;

public class GizmoAuraOrbiterMaster : Gizmo
{
	
}
