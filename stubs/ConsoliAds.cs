// Stand-in for the ConsoliAds ad network: it shows no ads and logs what it is asked.
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public bool hideAds;

    public void HideBanner() => Debug.Log("ConsoliAds: banner hidden");

    public void ShowBanner(int sceneIndex) => Debug.Log("ConsoliAds: banner " + sceneIndex + " shown");

    public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds: interstitial " + sceneIndex + " shown");

    public void LogScreen(string screen) => Debug.Log("ConsoliAds: screen " + screen + " logged");

    public void LogEvent(string category, string action, string label, int value) => Debug.Log("ConsoliAds: event " + category + " " + action + " " + label + " " + value + " logged");

    public string MoreFunURL() => "https://example.com/more-games";
}
