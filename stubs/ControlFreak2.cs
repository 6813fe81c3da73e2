// Stand-in for Control Freak 2's input: the axis values that the host sets, 0 for one not set.
using System.Collections.Generic;

namespace ControlFreak2
{
    public static class CF2Input
    {
        // Host: the axes as the touch controls would leave them.
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
    }
}
