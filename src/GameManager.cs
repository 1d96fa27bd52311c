using UnityEngine;

/// <summary>
/// Starts, pauses and stops the game, and makes the player's plane.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Whether a video ad may be shown at the next launch; GUIManager sets it on every screen change.
    /// </summary>
    public static bool videoAvailable = true;

    public long score;

    private static GameManager mInstance = null;

    public static GameManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<GameManager>();

                if (mInstance == null)
                {
                    mInstance = new GameObject("GameManager").AddComponent<GameManager>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Replaces the player in play with a new plane of the kind saved under "plane".
    /// </summary>
    public void CreatePlayer()
    {
        JetControl player = GUIManager.instance.player;
        if (player != null)
        {
            Destroy(player.gameObject);
        }
        JetFighter plane = (JetFighter)PlayerPrefs.GetInt("plane");
        player = new GameObject(plane.ToString()).AddComponent<JetControl>();
        player.candetectCollision = true;
        GUIManager.instance.player = player;
    }

    public void StartGame()
    {
        score = 0;
        EnemyManager.instance.level = 1;
        CreatePlayer();
        PauseGame(false);
    }

    /// <summary>
    /// Removes the player and every shot.
    /// </summary>
    public void StopGame()
    {
        if (GUIManager.instance.player != null)
        {
            Destroy(GUIManager.instance.player.gameObject);
        }
        foreach (Transform shot in EnemyManager.instance.transform)
        {
            Destroy(shot.gameObject);
        }
    }

    /// <summary>
    /// A new player of the saved plane; score and level are kept.
    /// </summary>
    public void ReSpawnPlayer()
    {
        CreatePlayer();
    }

    /// <summary>
    /// Stops or restarts the player and the enemies. Time runs on, for the menus that move by it.
    /// </summary>
    public void PauseGame(bool pause)
    {
        if (GUIManager.instance.player != null)
        {
            GUIManager.instance.player.enabled = !pause;
        }
        EnemyManager.instance.enabled = !pause;
    }
}
