/*
 * Gizmo with no behaviour of its own beyond the base Gizmo class.
 */
using UnityEngine;

public class GizmoShield : Gizmo {
}
