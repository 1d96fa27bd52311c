// Stand-in for the AdColony video-ad manager: showing a video prints it.
public class AdColonyManager
{
    public static readonly AdColonyManager instance = new AdColonyManager();

    public void ShowVideoAd()
    {
        UnityEngine.Debug.Log("AdColony: video ad shown");
    }
}
