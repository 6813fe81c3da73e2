// Stand-in for the TouchScript example portal: its instance and whether something was placed.
using UnityEngine;

namespace TouchScript.Examples.Portal
{
    public class Vortex : MonoBehaviour
    {
        public static Vortex instance;
        public bool placed;

        void Awake()
        {
            instance = this;
        }
    }
}
