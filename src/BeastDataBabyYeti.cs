/*
 * Supplies Baby Yeti's fixed data: locked at first, costing 2000, with avatarLink "Yeti", and
 * links it to the BabyYeti enum entry.
 */
using UnityEngine;

public class BeastDataBabyYeti : BeastData
{
    // Constructor inherited from base

    // ****************************** Getters / Setters ******************************

    protected override void InitProperties()
    {
        beastName = "Baby Yeti";
        description = "Power: Cold Snap";
        avatarLink = "Yeti";
        isUnlockedByDefault = false;
        price = 2000;
    }

    public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.BabyYeti; } }
}
