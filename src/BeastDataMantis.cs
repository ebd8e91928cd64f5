/*
 * Supplies Toxic Mantis's fixed data: locked at first, costing 8000, with avatarLink "Mantis", and
 * links it to the ToxicMantis enum entry.
 */
using UnityEngine;

public class BeastDataMantis : BeastData
{
    // Constructor inherited from base

    // ****************************** Getters / Setters ******************************

    protected override void InitProperties()
    {
        beastName = "Toxic Mantis";
        description = "Power: Combo Swarm";
        avatarLink = "Mantis";
        isUnlockedByDefault = false;
        price = 8000;
    }

    public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.ToxicMantis; } }
}
