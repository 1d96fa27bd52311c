/// <summary>
/// The planes, by their index on the select screen, and the extra-lives product.
/// </summary>
public enum JetFighter
{
    M346,
    Drone,
    Stealth,
    MoreLives
}
