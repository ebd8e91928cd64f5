/*
 * Supplies Bio Hazard's fixed data: the only shown beast unlocked by default, costing 0, with
 * avatarLink "Hazard", and links it to BioHazard.
 */
using UnityEngine;

public class BeastDataBioHazard : BeastData
{
    // Constructor inherited from base

    // ****************************** Getters / Setters ******************************

    protected override void InitProperties()
    {
        beastName = "Bio Hazard";
        description = "Power: Shockwave";
        avatarLink = "Hazard";
        isUnlockedByDefault = true;
        price = 0;
    }

    public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.BioHazard; } }
}
