// Stand-in for the EVVANOR SDK's GDT (Tencent ads) Android bridge: the ad network is a service that is not
// rebuilt here. Once initialised with a config every ad is ready; a rewarded ad plays for one frame;
// banner and feed ads keep a shown/hidden state.
using System;
using UnityEngine;

namespace EVVANOR
{
    /// <summary>
    /// Every readiness check and every show call turns only on whether Init got a non-null config:
    /// after Init(null), a rewarded ad calls back false at once. Clue ads only log and keep no
    /// state.
    /// </summary>
    public class GDTAdConfig : ScriptableObject
    {
        public string appId;
    }

    public interface IAdInterface
    {
        void ShowBannerAd(); void HideBannerAd(); bool IsBannerReady();
        void ShowInterstitialAd(); bool IsInterAdOk();
        void ShowClueAd(); void HideClueAd(); bool IsCubeReady();
        void ShowRewardAd(Action<bool> callback); bool IsRewardAdOk();
        void ShowExpressFeedAd(); void HideExpressFeedAd(); bool IsExpressFeedReady();
    }

    public class GDT_AD_Android : IAdInterface
    {
        public GDTAdConfig config { get; private set; }
        public bool IsBannerShown { get; private set; }
        public bool IsExpressFeedShown { get; private set; }
        public int InterstitialShownCount { get; private set; }

        public GDT_AD_Android Init(GDTAdConfig config)
        {
            this.config = config;
            Debug.Log("GDT_AD_Android.Init(appId " + config?.appId + ")");
            return this;
        }

        bool Ready => config != null;
        static void Log(string what) => Debug.Log("GDT_AD_Android." + what);
        public bool IsBannerReady() => Ready;
        public bool IsInterAdOk() => Ready;
        public bool IsCubeReady() => Ready;
        public bool IsRewardAdOk() => Ready;
        public bool IsExpressFeedReady() => Ready;

        public void ShowRewardAd(Action<bool> callback)
        {
            Log("ShowRewardAd");
            if (Ready)
                SdkRunner.Run(SdkRunner.PlayReward(callback, null));
            else
                callback?.Invoke(false);
        }

        public void ShowInterstitialAd()
        {
            Log("ShowInterstitialAd");
            if (Ready)
                InterstitialShownCount++;
        }

        public void ShowBannerAd() { IsBannerShown = Ready; Log("ShowBannerAd"); }
        public void HideBannerAd() { IsBannerShown = false; Log("HideBannerAd"); }
        public void ShowClueAd() { Log("ShowClueAd"); }
        public void HideClueAd() { Log("HideClueAd"); }
        public void ShowExpressFeedAd() { IsExpressFeedShown = Ready; Log("ShowExpressFeedAd"); }
        public void HideExpressFeedAd() { IsExpressFeedShown = false; Log("HideExpressFeedAd"); }
    }
}
