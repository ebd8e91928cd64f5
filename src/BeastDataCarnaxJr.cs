/*
 * Supplies Carnax Jr's fixed data: locked at first, costing 8000, with avatarLink "CarnaxJr", and
 * links it to the CarnaxJr enum entry.
 */
using UnityEngine;

public class BeastDataCarnaxJr : BeastData
{
    // Constructor inherited from base

    // ****************************** Getters / Setters ******************************

    protected override void InitProperties()
    {
        beastName = "Carnax Jr";
        description = "Power: Chaos Beams";
        avatarLink = "CarnaxJr";
        isUnlockedByDefault = false;
        price = 8000;
    }

    public override BeastManager.BeastType beastType { get { return BeastManager.BeastType.CarnaxJr; } }
}
