/*
 * Wraps one ad backend behind static calls. Create builds a GameObject holding this component that
 * survives scene loads, then Init loads a per-platform, per-channel config from Resources and
 * builds the backend from it. Every show, hide and readiness call forwards to that backend. While
 * the backend is missing, these calls do nothing or return false. Reward results reach the caller
 * through the static OnAdRewarded, which ShowRewardAd sets and RewardCallBack fires. The other
 * string-argument callbacks at the bottom flag initialisation and raise close events.
 */
using System;
using UnityEngine;
using System.IO;


namespace EVVANOR
{
    public class GDTAdsMgr : MonoBehaviour
    {
        static public GDTAdsMgr Instance;


        static public Action<bool> OnAdRewarded;

        public Action OnInterestitialClose;

        public bool IsInitOk;


        static IAdInterface m_Ad;

        public static void Create()
        {
            // DontDestroyOnLoad keeps this object, and so its callback methods, alive across scene
            // loads. A second call would make another object and overwrite Instance.
            var gobj = new GameObject("GDTAdsMgr");
            Instance = gobj.AddComponent<GDTAdsMgr>();
            DontDestroyOnLoad(gobj);
            Init();
        }
        static void Init()
        {
            // The resource path is the platform name, then the channel, then GDTAdAsset, with no
            // file extension. If nothing is found there, m_Ad stays null.
            string path = Path.Combine(Tools.GetPlatformName(), EVVANOR.ChannelName);
            path = Path.Combine(path, "GDTAdAsset");
            GDTAdConfig config = Resources.Load<GDTAdConfig>(path);
            if (config == null)
            {
                Debug.LogError("-------->没找到-广点通-广告配置文件:  Resources/" + path);
                return;
            }
            // The Android backend is built whatever the platform, as long as a config was found.
            m_Ad = new GDT_AD_Android().Init(config);
        }

        //显示底部Banner广告
        public static void ShowBannerAd()
        {
            m_Ad?.ShowBannerAd();
        }

        //隐藏底部Banner广告
        public static void HideBannerAd()
        {
            m_Ad?.HideBannerAd();
        }

        //显示插页广告
        public static void ShowIntertertalAd()
        {
            m_Ad?.ShowInterstitialAd();
        }
        //显示魔方图标广告
        public static void ShowCubeAd()
        {
            m_Ad?.ShowClueAd();
        }
        //隐藏魔方图标广告
        public static void HideCubeAd()
        {
            m_Ad?.HideClueAd();
        }

        //判断底部Banner广告是否准备就绪
        public static bool IsBannerLoadReady()
        {
            return m_Ad != null && m_Ad.IsBannerReady();
        }

        //判断插页广告是否准备就绪
        public static bool IsInterstitialLoadReady()
        {
            return m_Ad != null && m_Ad.IsInterAdOk();
        }

        //判断魔方图标广告是否准备就绪
        public static bool IsCubeAdLoadReady()
        {
            return m_Ad != null && m_Ad.IsCubeReady();
        }

        /// <summary>
        /// 显示激励广告
        /// </summary>
        /// <param name="onAdRewarded">回调，返回参数 true -》正常播放完成奖励省发放   false -》播放异常</param>
        public static void ShowRewardAd(Action<bool> onAdRewarded)
        {
            // The callback is stored as well as passed on, so RewardCallBack can report through it
            // later; each call replaces the previous one. The play event is sent even when m_Ad is
            // null.
            OnAdRewarded = onAdRewarded;
            EventCenter.SendEvent(EventCenterName.PlayVideoName, ADTYPE.A_GDT.ToString());
            m_Ad?.ShowRewardAd(onAdRewarded);
        }


        //判断激励广告是否加载完成
        public static bool IsRewardAdLoadReady()
        {
            return m_Ad != null && m_Ad.IsRewardAdOk();
        }


        //显示模板信息流广告
        public static void ShowExpressFeedAd()
        {
            m_Ad?.ShowExpressFeedAd();
        }

        //隐藏模板信息流广告
        public static void HideExpressFeedAd()
        {
            m_Ad?.HideExpressFeedAd();
        }

        //判断模板信息流广告是否加载准备好
        public static bool IsExpressFeedReady()
        {
            if (m_Ad == null)
            {
                return false;
            }
            return m_Ad.IsExpressFeedReady();
        }

        /// <summary>
        /// OnInterestitialClose is an instance field, so a handler must be set on Instance to be
        /// reached here.
        /// </summary>
        void InterstitialClose(string str)
        {
            OnInterestitialClose?.Invoke();
        }

        /// <summary>
        /// Reports true whatever flag holds; like the other callbacks below, its string argument is
        /// otherwise ignored.
        /// </summary>
        void RewardCallBack(string flag)
        {
            OnAdRewarded?.Invoke(true);
        }

        void InitCallBack(string str)
        {
            IsInitOk = true;
        }
        void RewardClose(string str)
        {
            EventCenter.SendEvent(EventCenterName.RewardClose, null);
        }

        void CallBack(string str)
        {
            Debug.LogWarning(str);
        }
    }
}
