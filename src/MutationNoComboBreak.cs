/*
 * Sets the NoComboBreak behavior to a fixed 1 so that taking damage leaves the combo intact. There
 * is no scaling, gizmo or preview.
 */
using System.Collections.Generic;

/// <summary>
/// Single-level mutation; base 1 flags NoComboBreak, level step 0 never changes it.
/// </summary>
public class MutationNoComboBreak : Mutation
{
    protected override void InitMutationProperties()
    {
        mutId = MutId.NoComboBreak;
        name = "Unbroken Combo";

        shopTier = 3;
        maxLevel = 1;
    }

    protected override string GetRawDescription(bool showLevelAdd)
    {
        // Fixed text: showLevelAdd is ignored because no value is shown.
        return
            "Taking damage no longer breaks your combo.";
    }

    protected override List<BehaviorType> GetBehaviors()
    {
        return new List<BehaviorType>
        {
            BehaviorType.NoComboBreak
        };
    }

    protected override List<float> GetBaseValuesStatic()
    {
        // The value 1 is the flag itself, and the text never displays it.
        return new List<float>
        {
            1
        };
    }

    protected override List<float> GetLevelValuesStatic()
    {
        return new List<float>
        {
            0
        };
    }
}
