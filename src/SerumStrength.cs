/*
 * Strength serum that sets the beast's strength flag and places a strength gizmo at the beast on
 * the Low loader. Its description text is built from the public Damage and Crit_Chance constants,
 * so changing them updates the text.
 */
using UnityEngine;

public class SerumStrength : Serum
{
    public const float Crit_Chance = 20f;
    public const float Damage = 60f;

    protected override void InitSerumProperties()
    {
        serumId = SerumId.Strength;

        name = "Strength Serum";
        description = "Damage <color=orange>+" + Damage + "</color>. \n" + 
            "Critical Chance <color=orange>+" + Crit_Chance + "%</color>. \nLasts one wave.";
    }

    public override void CustomUse()
    {
        GameManager.instance.activeBeastClass.isSerumStrengthActive = true;
        
        var gizmo = GizmoManager.instance.CreateGizmo(GizmoManager.GizmoType.StrengthSerum);

        MapManager.instance.ParentObjectToLoaderAtBeast(gizmo, MapManager.MapLoader.Low);
    }
}
