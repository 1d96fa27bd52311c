using UnityEngine;

/// <summary>
/// Holds the level and the shots in play; each shot starts at the player's position.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public int level = 1;

    private static EnemyManager mInstance = null;

    public static EnemyManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<EnemyManager>();

                if (mInstance == null)
                {
                    mInstance = new GameObject("EnemyManager").AddComponent<EnemyManager>();
                }
            }
            return mInstance;
        }
    }

    public void SpawnBullet()
    {
        Spawn("Bullet");
    }

    /// <summary>
    /// Launches a missile, records its time and takes one from the count, which dims the button
    /// at 0.
    /// </summary>
    public void LaunchMissile()
    {
        Spawn("Missile");
        GUIManager.instance.lastMissileFireTime = Time.time;
        GUIManager.instance.missileCount--;
    }

    void Spawn(string shotName)
    {
        GameObject shot = new GameObject(shotName);
        shot.transform.parent = transform;
        shot.transform.position = GUIManager.instance.player.transform.position;
    }
}
