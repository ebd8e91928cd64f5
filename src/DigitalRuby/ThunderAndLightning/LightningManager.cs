using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningManager : LightningBoltPrefabScriptBase
    {
        [Tooltip("The source game object")]
        public Vector3 Source;
        [Tooltip("The destination game object")]
        public Vector3 Destination;

        private static LightningManager _instance; //so it can be easily accessed by everyone
        public static LightningManager instance { get { return _instance; } }


        // Use this for initialization
        public void Awake()
        {
            // The most recent Awake wins, and instance stays null until one has run.
            _instance = this;
        }

        public override void CreateLightningBolt(LightningBoltParameters parameters)
        {
            // A zero vector counts as unset, so no bolt is drawn when either end sits exactly at
            // the world origin.
            if (Source == Vector3.zero || Destination == Vector3.zero)
            {
                return;
            }

            // main thing we want to do is reset our start and end for each bolt to our current source and desitination
            parameters.Start = Source;
            parameters.End = Destination;

            // continue along with the normal create bolt method
            base.CreateLightningBolt(parameters);
        }
    }
}
