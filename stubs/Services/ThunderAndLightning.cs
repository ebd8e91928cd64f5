// Stand-in for the two base types of the lightning effect library (DigitalRuby.ThunderAndLightning) that the game's
// LightningManager builds on. Nothing is drawn: a bolt is written to the log.
// The base has no Awake, so LightningManager's own public Awake is the one the engine calls.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltParameters
    {
        public Vector3 Start;
        public Vector3 End;
    }

    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        public virtual void CreateLightningBolt(LightningBoltParameters parameters)
        {
            Debug.Log("Lightning bolt from " + parameters.Start + " to " + parameters.End);
        }

        public void CallLightning()
        {
            CreateLightningBolt(new LightningBoltParameters());
        }
    }
}
