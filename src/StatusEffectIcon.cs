/*
 * Holds one sprite for a status effect icon.
 */
using UnityEngine;

public class StatusEffectIcon : MonoBehaviour
{
    public Sprite icon;
}
