/*
 * Health serum that is usable only while the beast is below max health; it adds one health and
 * plays hearts over the beast on the High loader.
 */
using UnityEngine;

public class SerumHeal : Serum
{
    protected override void InitSerumProperties()
    {
        serumId = SerumId.Heal;

        name = "Health Serum";
        description = "Current Health +1. \nUsable once per wave.";
    }

    public override bool IsAvailable()
    {
        var beast = GameManager.instance.activeBeastClass;
        return beast.health < beast.maxHealth;
    }

    public override void CustomUse()
    {
        GameManager.instance.activeBeastClass.health += 1;
	    ParticleManager.instance.CreateParticleOnBeast(ParticleManager.ParticleType.Hearts, MapManager.MapLoader.High);
    }

    /// <summary>
    /// Only the full-health case has a message here, so an empty inventory gives no popup.
    /// </summary>
    protected override void CustomShowError()
    {
        var beast = GameManager.instance.activeBeastClass;
        if (beast.health >= beast.maxHealth)
        {
            PopupUIManager.instance.CreateDisabledPopup("Beast is at full Health");
        }
    }
}
