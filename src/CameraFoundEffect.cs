using UnityEngine;
using VHS;

public class CameraFoundEffect : MonoBehaviour
{
    public bool Shake_It = true;
    public float effectFadeoutDuration = 3.0f;

    public void ShakeChange(bool flag)
    {
        Shake_It = flag;
        if (!flag)
        {
        }
    }

    void FadeOutEnd()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
