/*
 * Supplies Bionic Bunny's fixed data: locked at first, costing 1000, with avatarLink
 * "BionicBunny", and links it to the BionicBunny enum entry.
 */
using UnityEngine;

public class BeastDataBionicBunny : BeastData
{
    // Constructor inherited from base

    // ****************************** Getters / Setters ******************************

    protected override void InitProperties()
    {
        beastName = "Bionic Bunny";
        description = "Power: Piston Punch";
        avatarLink = "BionicBunny";
        isUnlockedByDefault = false;
        price = 1000;
    }

    public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.BionicBunny; } }
}
