/*
 * Weapon that keeps every BeastWeapon behavior, with no overrides.
 */
using UnityEngine;

public class BeastWeaponInvisible : BeastWeapon {
	public BeastWeaponInvisible(){}
}
