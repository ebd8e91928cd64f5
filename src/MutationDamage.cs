/*
 * Defines a tier-0 mutation with one behaviour, IncreaseWeaponDamage. The base class derives its
 * value from the two constants below and shows the same value in the description.
 */
using System.Collections.Generic;

/// <summary>
/// Flat damage added to attack hits only (BeastWeapon.weaponDamage), on top of the beast's
/// damage: 15 at level 1, 65 at level 11.
/// </summary>
public class MutationDamage : Mutation
{
    /// <summary>
    /// The value is not floored, so level 6 gives 15 + 5 * 5 = 40.
    /// </summary>
    private const float Base_Damage = 15;
    private const float Level_Damage = 5;

    protected override void InitMutationProperties()
    {
        mutId = MutId.Damage;
        name = "Sharp Claws";

        shopTier = 0;
        maxLevel = 11;
    }

    /// <summary>
    /// At level 3 with showLevelAdd, the text reads "Attack damage +25 (+5)", where 5 is what the
    /// next level adds.
    /// </summary>
    protected override string GetRawDescription(bool showLevelAdd)
    {
        return
            "Attack damage <c>+" + GetDescValue(0, showLevelAdd) + "</c>.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.IncreaseWeaponDamage
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        return new List<float>
        {
            Base_Damage
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            Level_Damage
        };
    }
}
