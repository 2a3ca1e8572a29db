// Stand-in for the ConsoliAds ad SDK: shows no ads, logs each call and keeps it in a readable list.
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public readonly List<string> calls = new List<string>();   // e.g. "Show 0", "HideBanner"

    void Ask(string call)
    {
        calls.Add(call);
        Debug.Log("ConsoliAds: " + call);
    }

    public void Show(int sceneIndex) { Ask("Show " + sceneIndex); }
    public void LoadInterstitial(int sceneIndex) { Ask("LoadInterstitial " + sceneIndex); }
    public void ShowBanner(int sceneIndex) { Ask("ShowBanner " + sceneIndex); }
    public void HideBanner() { Ask("HideBanner"); }
}
