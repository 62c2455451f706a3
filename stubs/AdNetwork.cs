// Stand-in for the ad network's plug-in on the scene object "admob": no ads are fetched or shown;
// it counts the interstitials the game requests and shows.
using UnityEngine;

public class AdNetwork : MonoBehaviour
{
    public int requested;
    public int shown;

    public void RequestInterstitial()
    {
        requested++;
    }

    public void ShowInterstitial()
    {
        shown++;
    }
}
