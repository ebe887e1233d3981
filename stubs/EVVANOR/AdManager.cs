// Stand-in for the EVVANOR SDK's ad manager: ads are a service that is not rebuilt here. Rewarded and
// interstitial ads are filled unless a caller switches the fill off (RewardFill, InterFill); a rewarded
// ad plays for one frame; clue (cube) and feed ads keep a shown/hidden state, interstitials a count.
using System;
using UnityEngine;

namespace EVVANOR
{
    public class AdManager
    {
        static AdManager instance;
        public static AdManager Instance => instance ??= new AdManager();

        public static Action OnRewardClose;

        public bool RewardFill = true;
        public bool InterFill = true;
        public bool IsClueShown { get; private set; }
        public bool IsExpressFeedShown { get; private set; }
        public int InterstitialShownCount { get; private set; }
        public int RewardShownCount { get; private set; }

        static void Log(string what) => Debug.Log("AdManager." + what);

        public bool IsRewardAdOk(ADTYPE type) => RewardFill;

        public void ShowRewardAd(Action<bool> callback, ADTYPE type)
        {
            Debug.Log("AdManager.ShowRewardAd(" + type + ")" + (RewardFill ? "" : ": no fill"));
            if (!RewardFill)
            {
                callback?.Invoke(false);
                return;
            }
            RewardShownCount++;
            SdkRunner.Run(SdkRunner.PlayReward(callback, () => OnRewardClose?.Invoke()));
        }

        public bool IsInterAdOk(ADTYPE type) => InterFill;

        public void ShowInterstitialAd(ADTYPE type)
        {
            Debug.Log("AdManager.ShowInterstitialAd(" + type + ")" + (InterFill ? "" : ": no fill"));
            if (InterFill)
                InterstitialShownCount++;
        }

        public void ShowBannerAd() { Log("ShowBannerAd"); }
        public void HideBannerAd() { Log("HideBannerAd"); }
        public void ShowClueAd() { IsClueShown = true; Log("ShowClueAd"); }
        public void HideClueAd() { IsClueShown = false; Log("HideClueAd"); }
        public void ShowExpressFeedAd() { IsExpressFeedShown = true; Log("ShowExpressFeedAd"); }
        public void HideExpressFeedAd() { IsExpressFeedShown = false; Log("HideExpressFeedAd"); }
    }
}
