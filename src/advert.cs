using UnityEngine;

/// <summary>
/// The game's ads over the ad network: a banner unless ads were bought, and rewarded videos.
/// </summary>
public class advert : MonoBehaviour
{
    public static advert instance;
    public bool boughtNoAds;
    public challengeManager challengeManagerScript;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        boughtNoAds = ES2.Exists("noads") || ES2.Exists("noadsPrem");
        if (!boughtNoAds)
        {
            AdNetwork.ShowBanner();
        }
    }

    public void removeBanners()
    {
        AdNetwork.HideBanner();
    }

    /// <summary>
    /// onRewarded runs after the reward, when the video was watched to the end.
    /// </summary>
    public void showRewardedAd(string placement, System.Action onRewarded = null)
    {
        AdNetwork.ShowRewardedVideo(placement, watched =>
        {
            if (!watched)
            {
                return;
            }
            if (placement == "challenge")
            {
                challengeManagerScript.skipChallenge();
            }
            if (onRewarded != null)
            {
                onRewarded();
            }
        });
    }
}
