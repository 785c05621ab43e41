/*
 * Main menu controller. On start it schedules a repeating local notification with a random
 * message, resets frame rate, time scale and audio pause, and shows ads when
 * Preferences.Instance.RemoveAds is 0. The public methods are button handlers for the leaderboard,
 * scene loading, quitting, the more-games link, purchasing and restoring, and Update opens the
 * exit dialog on the Android back key.
 */
using GooglePlayGames;
using Soomla.Store;
using Soomla;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour
{
    [Header("UI Panels")]
    public GameObject RateUs;
    public GameObject ExitDialog;
    /// <summary>
    /// Start picks one entry at random, so this array needs at least one element or the indexing
    /// throws.
    /// </summary>
    public string[] messageArray;
    private void Start()
    {
        LocalNotification.CancelNotification(1);
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        LocalNotification.SendRepeatingNotification(1, 3600, 86400, Application.productName, messageArray[Random.Range(0, messageArray.Length)], new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty);
        Application.targetFrameRate = 60;
        // Resets time scale and audio pause so the menu runs normally even if they were left
        // changed.
        Time.timeScale = 1;
        AudioListener.pause = false;
        ConsoliAds.Instance.HideBanner();
        ConsoliAds.Instance.hideAds = false;
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.hideAds = true;
            ConsoliAds.Instance.ShowBanner(0);
            ConsoliAds.Instance.ShowInterstitial(0);
            ConsoliAds.Instance.LogScreen("MainMenu");
        }
    }

    // backbutton for leave application
    private void Update()
    {
        // GetKey is true on every frame the key is held, so the dialog is activated again each
        // frame.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            ExitDialog.SetActive(true);
        }
    }

    // show leaderboards
    public void OnShowLeaderBoard()
    {

        // Skips the call when the device reports no reachability; the cast requires Social.Active
        // to be a PlayGamesPlatform.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.Instance.leaderboardID);
        }
    }

    // play button function open levels
    public void PlayBtn()
    {
        Application.LoadLevel(2);
    }

    // for exit from applicatiom
    public void Exit()
    {
       Application.Quit();
    }

    // for more games clicks
    public void MoreFunBtn()
    {
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    // for remove ads button in main menu
    public void RemoveAdsUp()
    {
        StoreInventory.BuyItem(SoomlaCore.goods[0].ItemId);
        ConsoliAds.Instance.LogEvent("ButtonClick", "MainMenu", "RemoveAdsBtn", 0);
    }

    // for restore purchase and play store and ads
    public void RestorePurchases()
    {
        SoomlaStore.RestoreTransactions();
    }
}
