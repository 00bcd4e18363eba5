// Stand-in for EVP.VehicleAudio (Edy's Vehicle Physics): keeps the engine sound settings; plays nothing.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour
    {
        [Serializable]
        public class Engine
        {
            public float idleVolume = 0.4f;
        }

        public Engine engine = new Engine();
    }
}
