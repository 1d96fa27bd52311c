/// <summary>
/// The effect clips, in the order of AudioManager.effectClips.
/// </summary>
public enum SoundEffect
{
    Button,
    Fire,
    Swipe
}
