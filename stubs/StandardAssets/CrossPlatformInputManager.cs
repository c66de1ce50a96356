// Stand-in for Unity Standard Assets' CrossPlatformInputManager: the virtual axes are simply the
// host's axes (UnityEngine.Host, the engine stand-in's input source).
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return Host.GetAxis(name);
        }
    }
}
