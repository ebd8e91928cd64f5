/*
 * An enemy weapon with only the base EnemyWeapon behaviour.
 */
using UnityEngine;

public class EnemyWeaponDefault : EnemyWeapon {}
