using UnityEngine;

/// <summary>
/// The menu backdrop over the game screen. GUIManager enables it to hand over to the game: in its
/// first frame it starts the game, or resumes it after a plane change, then fades out over a second
/// and disables itself.
/// </summary>
public class FadeTexture : MonoBehaviour
{
    [HideInInspector]
    public bool changingPlane;

    private float fadeStart = -1;

    void Update()
    {
        if (fadeStart < 0)
        {
            fadeStart = Time.time;
            if (changingPlane)
            {
                changingPlane = false;
                GameManager.instance.PauseGame(false);
            }
            else
            {
                GameManager.instance.StartGame();
            }
        }
        GUITexture backdrop = GetComponent<GUITexture>();
        Color c = backdrop.color;
        c.a = Mathf.Clamp(1 - (Time.time - fadeStart), 0, 1);
        backdrop.color = c;
        if (c.a <= 0)
        {
            fadeStart = -1;
            enabled = false;
        }
    }
}
