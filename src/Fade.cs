using System;
using UnityEngine;

/// <summary>
/// Full-screen colour fades. The overlay object is made on the first fade and kept; a new fade
/// replaces the one running.
/// </summary>
public class Fade : MonoBehaviour
{
    private static Fade mInstance = null;

    private GUITexture overlay;
    private Color color;
    private bool isFadeIn;
    private float duration;
    private float startTime;
    private Action onFinish;

    /// <summary>
    /// After delay seconds, runs the overlay's alpha from 1 to 0 (fade in) or from 0 to 1 over
    /// duration seconds, then calls onFinish once.
    /// </summary>
    public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish = null)
    {
        if (mInstance == null)
        {
            GameObject g = new GameObject("Fade");
            mInstance = g.AddComponent<Fade>();
            mInstance.overlay = g.AddComponent<GUITexture>();
        }
        mInstance.color = color;
        mInstance.isFadeIn = isFadeIn;
        mInstance.duration = duration;
        mInstance.startTime = Time.time + delay;
        mInstance.onFinish = onFinish;
        mInstance.enabled = true;
    }

    void Update()
    {
        float t = Mathf.Clamp((Time.time - startTime) / duration, 0, 1);
        color.a = isFadeIn ? 1 - t : t;
        overlay.color = color;
        if (t >= 1)
        {
            enabled = false;
            Action finished = onFinish;
            onFinish = null;
            if (finished != null)
            {
                finished();
            }
        }
    }
}
