// Stand-in for the Chartboost Unity SDK (an ad service): no ads are shown, only reported.
using UnityEngine;

public static class Chartboost
{
    public static void showInterstitial(string location)
    {
        Debug.Log("Chartboost: interstitial at " + location);
    }
}
