/*
 * Reroll serum that asks the wave-over UI to reroll the mutation offers. It is allowed only when
 * the choice pool holds at least 6 mutations and the wave has not passed the mutation choices.
 */
using UnityEngine;

public class SerumReroll : Serum
{
    protected override void InitSerumProperties()
    {
        serumId = SerumId.Reroll;

        name = "Reroll Serum";
        description = "Reroll current Mutation options.\nUsable once per wave.";
    }

    public override void CustomUse()
    {
        WaveOverUIManager.instance.RerollMutations();
    }

    public override bool IsAvailable()
    {
        return MutationManager.instance.GetMutationChoicePoolCount() >= 6 && !WaveManager.instance.isPastMutationChoices;
    }

    protected override void CustomShowError()
    {
        // Checked in the same order as IsAvailable, so a short pool is reported first.
        if (MutationManager.instance.GetMutationChoicePoolCount() < 6)
        {
            PopupUIManager.instance.CreateDisabledPopup("Not enough Mutations to reroll");
        }
        else if (WaveManager.instance.isPastMutationChoices)
        {
            PopupUIManager.instance.CreateDisabledPopup("No more Mutations available");
        }
    }
}
