// Stand-ins for the device and the services that are not to be had here: the haptic engine
// (iOSHapticController), the ad network (AdNetwork, under the game's advert class), the attribution
// service (Custom_Tenjin) and the bloom post effect (Kirnu.MarvelousBloom). Each records what it was
// asked and writes one line to the console as it happens.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iOSHapticController : MonoBehaviour
{
    public static iOSHapticController instance;
    public bool toggle;
    /// <summary>The pulses asked for, kept because there is no device.</summary>
    public List<string> pulses = new List<string>();

    void Awake() { instance = this; }

    public void TriggerImpactLight() => Pulse("light");
    public void TriggerImpactMedium() => Pulse("medium");

    void Pulse(string kind)
    {
        if (!toggle) return;
        pulses.Add(kind);
        Console.WriteLine("[haptic] " + kind + " pulse");
    }
}

public static class AdNetwork
{
    public static bool bannerShown;

    public static void ShowBanner() { bannerShown = true; Console.WriteLine("[ads] banner shown"); }
    public static void HideBanner() { bannerShown = false; Console.WriteLine("[ads] banner hidden"); }

    /// <summary>With no ad network here, the video counts as watched to the end.</summary>
    public static void ShowRewardedVideo(string placement, Action<bool> finished)
    {
        Console.WriteLine("[ads] rewarded video for " + placement + " watched");
        finished(true);
    }
}

public class Custom_Tenjin
{
    public static Custom_Tenjin instance = new Custom_Tenjin();
    public List<string> purchases = new List<string>();

    public void CompletePurchase(string productId, string currencyCode, double price)
    {
        purchases.Add(productId);
        Console.WriteLine("[attribution] purchase " + productId + " " + price + " " + currencyCode);
    }
}

namespace Kirnu
{
    public class MarvelousBloom : MonoBehaviour
    {
        public float intensity;
    }
}
