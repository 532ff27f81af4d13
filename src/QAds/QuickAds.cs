/*
 * The game's entry to its ads: Initialize starts the interstitial service on this object (and so
 * loads the next interstitial), and ShowInterstitialAd shows one through it; with none loaded,
 * nothing is shown.
 */
using UnityEngine;

namespace QAds
{
    public class QuickAds : MonoBehaviour
    {
        public static QuickAds instance;

        void Awake()
        {
            instance = this;
        }

        public void Initialize()
        {
            GetComponent<IQAdService>().InitializeAdService();
        }

        public void ShowInterstitialAd()
        {
            GetComponent<IQInterstitial>().ShowInterstitial(shown => print(shown ? "Interstitial closed" : "No interstitial to show"));
        }
    }
}
