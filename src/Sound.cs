/// <summary>
/// The background music clips, in the order of AudioManager.musicClips.
/// </summary>
public enum Sound
{
    JetFLying,
    MainMenu,
    Settings
}
