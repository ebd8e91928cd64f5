/*
 * Slash weapon that keeps every BeastWeapon behavior, with no overrides.
 */
using UnityEngine;

public class BeastWeaponBlueSlash : BeastWeapon {
	public BeastWeaponBlueSlash(){}
}
