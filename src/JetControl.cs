using UnityEngine;

/// <summary>
/// The player's plane. It is disabled while the game is paused.
/// </summary>
public class JetControl : MonoBehaviour
{
    public bool candetectCollision;
}
