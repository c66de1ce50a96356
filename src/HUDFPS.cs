/*
 * Shows a frame-rate readout in the Text on the same object. It averages per-frame rates over each
 * updateInterval and colours the text red below 10, yellow below 30 and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    public float updateInterval = 0.5f;

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds this frame's rate, scaled by timeScale. For example, a deltaTime of 0.02 at
        // timeScale 1 adds 50, so 25 such frames average to 50 fps. timeleft starts at 0, so the
        // first readout comes after one frame.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0f)
        {
            float fps = accum / frames;
            string format = string.Format("{0:f2} fps", fps);
            GetComponent<Text>().text = format;

            if (fps < 10)
                GetComponent<Text>().color = Color.red;
            else
            if (fps < 30)
                GetComponent<Text>().color = Color.yellow;
            else
                GetComponent<Text>().color = Color.white;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
