// Stand-in for the ad network (MainManager.adManager): it serves no ad and never grants a reward.
using UnityEngine;

public class AdManager : MonoBehaviour {
    public void LoadExpressBannerAd() {
        Debug.Log("AdManager: no banner ad is served");
    }

    public void LoadRewardAd() {
        Debug.Log("AdManager: no reward ad is served");
    }
}
