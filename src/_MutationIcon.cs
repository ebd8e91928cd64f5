/*
 * Holds a mutation icon's locked and max-level sprites.
 */
using UnityEngine;

public class _MutationIcon : MonoBehaviour
{
    public Sprite iconLocked;
    public Sprite iconMax;
}
