/*
 * Supplies Salamancer's fixed data: locked at first, costing 500, with avatarLink "Salamancer",
 * and links it to the Salamancer enum entry.
 */
using UnityEngine;

public class BeastDataSalamancer : BeastData
{
    // Constructor inherited from base

    // ****************************** Getters / Setters ******************************

    protected override void InitProperties()
    {
        beastName = "Salamancer";
        description = "Power: Lava Flow";
        avatarLink = "Salamancer";
        isUnlockedByDefault = false;
        price = 500;
    }

    public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.Salamancer; } }
}
