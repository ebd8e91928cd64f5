/*
 * Component holding one public Animator field, assignable in the Unity inspector.
 */
using UnityEngine;

public class MapHelper : MonoBehaviour {

	public Animator animator;
}
