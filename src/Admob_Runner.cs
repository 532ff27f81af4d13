/*
 * The game's Admob interstitial service. InitializeAdService starts Mobile Ads and requests an
 * interstitial; InterstitialIsLoaded stays true while a loaded one waits to be shown. When an ad
 * is closed, or can't be shown, while GameManager's wait panel is up, the game moves on to the
 * next stage, as GameManager.IsLoadAdInterstitial leaves that to the ad.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using QAds;

public class Admob_Runner : MonoBehaviour, IQAdService, IQInterstitial
{
    public string AppId;
    public string InterstitialId;
    public static bool InterstitialIsLoaded;

    private InterstitialAd interstitial;
    private Action<bool> interstitialShown;

    public void InitializeAdService()
    {
        MobileAds.Initialize(AppId);
        RequestInterstitial();
    }

    public void RequestInterstitial()
    {
        if (interstitial != null)
        {
            DisableInterstitialCallbacks();
        }
        interstitial = new InterstitialAd(InterstitialId);
        LoadInterstitialCallbacks();
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial(Action<bool> success)
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitialShown = success;
            InterstitialIsLoaded = false;
            interstitial.Show();
        }
        else
        {
            success(false);
            ContinueGame();
        }
    }

    public void LoadInterstitialCallbacks()
    {
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdClosed += HandleInterstitialClosed;
    }

    public void DisableInterstitialCallbacks()
    {
        interstitial.OnAdLoaded -= HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
        interstitial.OnAdClosed -= HandleInterstitialClosed;
    }

    void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        InterstitialIsLoaded = true;
    }

    void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        InterstitialIsLoaded = false;
        print("Interstitial failed to load: " + args.Message);
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitialShown?.Invoke(true);
        ContinueGame();
    }

    void ContinueGame()
    {
        GameManager game = FindObjectOfType<GameManager>();
        if (game.WaitAdsPanel.activeSelf)
        {
            game.StartCoroutine(game.NextStageCorontine(game.LevelScore, game.LevelScore + 1));
        }
    }
}
