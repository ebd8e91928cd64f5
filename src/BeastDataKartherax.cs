/*
 * Supplies Kartherax's fixed data: locked at first, costing 4000, with avatarLink "Kartherax", and
 * links it to the Kartherax enum entry.
 */
using UnityEngine;

public class BeastDataKartherax : BeastData
{
    // Constructor inherited from base

    // ****************************** Getters / Setters ******************************

    protected override void InitProperties()
    {
        beastName = "Kartherax";
        description = "Power: Kraken Vortex";
        avatarLink = "Kartherax";
        isUnlockedByDefault = false;
        price = 4000;
    }

    public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.Kartherax; } }
}
