// Stand-in for the AdMob interstitial script on the scene's "AdMob" object: showing an ad prints it.
public class MyAdMob : UnityEngine.MonoBehaviour
{
    public void ShowIntAd()
    {
        UnityEngine.Debug.Log("AdMob: interstitial shown");
    }
}
