// Stand-in for the iOS Haptic Feedback plug-in: this device has no haptics, so IsSupported answers
// false and Trigger does nothing. Instance is a lazy singleton on its own GameObject that survives
// scene loads, as the plug-in's is.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
    public enum iOSFeedbackType
    {
        None,
        ImpactLight,
        Warning
    }

    private static iOSHapticFeedback instance;

    public static iOSHapticFeedback Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject holder = new GameObject("iOSHapticFeedback");
                instance = holder.AddComponent<iOSHapticFeedback>();
                DontDestroyOnLoad(holder);
            }
            return instance;
        }
    }

    public bool IsSupported()
    {
        return false;
    }

    public void Trigger(iOSFeedbackType type)
    {
    }
}
