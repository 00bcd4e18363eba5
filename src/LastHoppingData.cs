using System;
using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// The player's hop and push-down times (seconds left in each round) of the last hopping match,
    /// replayed by online opponents.
    /// </summary>
    [Serializable]
    public class LastHoppingData
    {
        public string CarID;
        public string CarGarageID;
        public List<float> HoppingSeconds1;
        public List<float> HoppingSeconds2;
        public List<float> HoppingSeconds3;
        public List<float> PushDownSeconds1;
        public List<float> PushDownSeconds2;
        public List<float> PushDownSeconds3;

        public LastHoppingData()
        {
            HoppingSeconds1 = new List<float>();
            HoppingSeconds2 = new List<float>();
            HoppingSeconds3 = new List<float>();
            PushDownSeconds1 = new List<float>();
            PushDownSeconds2 = new List<float>();
            PushDownSeconds3 = new List<float>();
        }
    }
}
