using UnityEngine;

/// <summary>
/// The main menu's character: while enabled, it steps its picture through the frames.
/// </summary>
public class CharacterAnimator : MonoBehaviour
{
    public Texture[] frames;
    public float framesPerSecond = 8;

    void Update()
    {
        GetComponent<GUITexture>().texture = frames[(int)(Time.time * framesPerSecond) % frames.Length];
    }
}
