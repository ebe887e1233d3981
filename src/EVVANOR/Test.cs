/*
 * Drives the SDK wrappers from a test scene. Start initialises the main object with m_canvas, then
 * hooks handlers for restored purchases, notification clicks, reward-ad closing and ad-play
 * events, most of which write a status line into m_Text. Each public method then triggers one
 * feature: purchases, banner, interstitial, cube, reward and feed ads, the privacy and web views,
 * notification checks, and event reports through two tracking adapters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using EVVANOR;

namespace EVVANOR
{
    public class Test : MonoBehaviour
    {
        public Canvas m_canvas;
        public Text m_Text;
        void Start()
        {
            EVVANOR.Instance.Init(m_canvas);
            // Assignment replaces any earlier handler; failed results are ignored and only
            // successes are shown.
            IAPManager.Instance.OnExtraGameData = (bool isSuc, IAPResult iAPResult) =>
            {
                if (isSuc)
                {
                    Debug.Log("-----补单----购买成功! " + iAPResult.ID);
                    string str = "商品:" + iAPResult.ID + "--补单--购买成功!";
                    m_Text.text = str;
                }
            };
            LocalNotification.OnNotificationClick = (ID) =>
            {
                Debug.Log("============OnNotificationClick======================:" + ID);
                m_Text.text = "这是点击通知的ID:" + ID;
            };

            // Reward-ad closing is shown from two sources, this callback and the RewardClose event
            // that GDTAdsMgr.RewardClose sends, so either path updates the text.
            AdManager.OnRewardClose = () =>
              {
                  m_Text.text = "激励视频关闭了";
              };

            EventCenter.SetEvent(this, EventCenterName.RewardClose, (obj) =>
            {
                m_Text.text = "激励视频关闭了";
            });
            Debug.Log(Tools.GetAppVersionCode());
            Debug.Log("=========Test.Start()==============");

            EventCenter.AddEvent(this, EventCenterName.PlayVideoName, (obj) =>
            {
                // The payload is cast to string; GDTAdsMgr.ShowRewardAd sends
                // ADTYPE.A_GDT.ToString(), so this logs A_GDT. A payload of another type would
                // make the cast throw.
                string s = (string)obj;
                Debug.LogFormat("=========================播放 {0} 广告", s);
            });

            AdRandomCtr.InitRandomConfigUrl("http://config.example/get_sdk_setting_ios_hotel.php");
        }


        public void Btn_Buy()
        {

            Debug.Log(Tools.GetAppVersionCode());
            // Buys the product with index 1; only a successful result updates the text.
            IAPManager.Instance.BuyProduct(1, (isSuc, iAPResult) =>
             {

                 if (isSuc)
                 {
                     Debug.Log("购买成功!");
                     string str = "商品:" + iAPResult.ID + "购买成功!";
                     m_Text.text = str;

                 }
             });
        }

        public void Btn_ShowBanner()
        {
            // Banner show and hide go through AdManager with no readiness check.
            AdManager.Instance.ShowBannerAd();
        }

        public void Btn_HideBanner()
        {
            AdManager.Instance.HideBannerAd();
            m_Text.text = "隐藏底部广告";
        }

        public void ShowPrivacy()
        {
            // Passes null as the first argument and false as the last; the second delegate logs
            // agreement with the user terms.
            EVVANOR.Instance.ShowPrivacy(null, () =>
            {
                Debug.Log("你同意了用户协议!");
            }, false);
        }

        public void ShowWeb(string Url)
        {
            EVVANOR.Instance.ShowWeb(Url);
        }



        public void Btn_ShowInter()
        {
            // Readiness is checked for the same type that is shown, so nothing is shown while no
            // interstitial is loaded.
            if (AdManager.Instance.IsInterAdOk(ADTYPE.A_Auto))
            {
                AdManager.Instance.ShowInterstitialAd(ADTYPE.A_Auto);
            }
            else
            {
                Debug.Log("插页广告未准备好");
            }
        }

        public void Btn_ShowCubeAd()
        {
            AdManager.Instance.ShowClueAd();
        }

        public void Btn_HideCubeAd()
        {
            AdManager.Instance.HideClueAd();
        }
        public void Btn_ShowRewardAd()
        {

            // Nothing happens when no reward ad is ready; the reward callback writes its text
            // whatever flag it receives.
            if (AdManager.Instance.IsRewardAdOk(ADTYPE.A_Auto))
            {
                AdManager.Instance.ShowRewardAd((flag) =>
                  {
                      m_Text.text = "服务器配置广告->发放了奖励";
                  }, ADTYPE.A_Config);
            }

        }

        public void Btn_VungleRewardAd()
        {
            // Same check-then-show pattern for A_VungleAd; here the callback only logs.
            if (AdManager.Instance.IsRewardAdOk(ADTYPE.A_VungleAd))
            {
                Debug.Log("-----ad----");
                AdManager.Instance.ShowRewardAd((flag) =>
                 {
                     Debug.Log("发放奖励物品");
                 }, ADTYPE.A_VungleAd);

            }
        }

        public void Btn_ShowFeedAd()
        {
            AdManager.Instance.ShowExpressFeedAd();
        }

        public void Btn_HideFeedAd()
        {
            AdManager.Instance.HideExpressFeedAd();
        }

        public void IsBreak()
        {
            // Runs the platform check from Tools. On Android it passes a package list and a
            // signature string, on iOS a list with one string, and on any other platform the
            // result stays false.
            bool ismodfiy = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                List<string> packageList = new List<string>();
                packageList.Add("com.example.game.gg10");
                string vsersignaure = "FF2EA829E5A1A8760CC6EAA192AE2A608279F263";
                ismodfiy = Tools.IsBreak_Android(packageList, vsersignaure);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ismodfiy = Tools.IsBreak_IOS(new List<string> { "YOUR_APPLE_TEAM_ID" });
            }
        }

        public void Btn_IsNotificationOpen()
        {
            // Tools.IsNotificationOpen decides which of the two status texts is shown.
            if (Tools.IsNotificationOpen())
            {
                m_Text.text = "通知打开了";
            }
            else
            {
                m_Text.text = "通知未打开";
            }
        }

        public void Btn_OpenNotificationSetting()
        {
            Tools.OpenNotificationSetting();
        }
        /// <summary>
        /// Unity calls this with true when the app is paused or sent to the background and false
        /// when it resumes; both cases only log here.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Debug.Log("=============!!!添加通知!!!================");
            }
            else
            {
                Debug.Log("=============!!!取消通知!!!================");
            }
        }

        public void Btn_InitBDTrack()
        {
            BDTrackAdapter.InitBDTrack("YOUR_BDTRACK_APP_ID", "miaoxingrendamaoxian", false);
            // registerEvent is delayed by 0.5 seconds, so it runs half a second after InitBDTrack
            // rather than in the same frame.
            DelayCallAction.Instance.DelayStart(0.5f, () =>
            {
                BDTrackAdapter.registerEvent("cn_teacher");
            });
        }

        public void Btn_loginEvent()
        {
            BDTrackAdapter.loginEventByMethod("teacher_login");
        }
        /// <summary>
        /// Counter for the level report. It is incremented before sending, so the first press
        /// reports 1, the next 2, and so on.
        /// </summary>
        int level = 0;
        public void Btn_updateLevelEvent()
        {
            level++;
            BDTrackAdapter.updateLevelEventWithLevel(level);
        }
        public void Btn_questEvent()
        {
            BDTrackAdapter.questEventWithQuestID("questid_1", "questtype_type", "questname_name", 1, "first_quest");
        }
        public void Btn_checkoutEvent()
        {
            BDTrackAdapter.checkoutEvent("buy_hp", "hp", "hp_1", 1, 1);
        }
        public void Btn_purchaseEvent()
        {
            BDTrackAdapter.purchaseEvent("buy_hp", "hp", "hp_1", 1, "watch_ad", 1);
        }
        public void Btn_EventV3()
        {
            // The event carries one string parameter, lookvideo1.
            Dictionary<string, string> paramDict = new Dictionary<string, string>()
            {
                ["lookvideo1"] = "testvalue"
            };
            BDTrackAdapter.EventV3("test_eventid", paramDict);
        }

        public void Btn_GDTActionTrack(int index)
        {
            // Index 0 initialises the adapter, and 1 to 13 each send one kind of report with fixed
            // sample values; any other index does nothing.
            switch (index)
            {
                case 0:
                    GDTActionTrackAdapter.initGDTAction("YOUR_GDT_ACTION_SET_ID", "YOUR_GDT_SECRET_KEY", false);
                    break;
                case 1:
                    GDTActionTrackAdapter.registerEventByMethod("APP");
                    break;
                case 2:
                    GDTActionTrackAdapter.loginEventByMethod("APPLogin");
                    break;
                case 3:
                    GDTActionTrackAdapter.reportBindSocialAccountEventByMethod("QQ");
                    break;
                case 4:
                    GDTActionTrackAdapter.reportFinishQuestActionWithQuestID("1_1001", "Level", "Level1", 2, "第二节点");
                    break;
                case 5:
                    GDTActionTrackAdapter.reportCreateRoleActionWithRole("CreateRole001");
                    break;
                case 6:
                    GDTActionTrackAdapter.reportUpgradeLevelActionWithLevel(1);
                    break;
                case 7:
                    GDTActionTrackAdapter.reportViewContentActionWithContentType("皮肤", "皮肤1号", "P_1001");
                    break;
                case 8:
                    GDTActionTrackAdapter.reportAddingToCartActionWithContentType("皮肤", "皮肤1号", "P_1001", 1);
                    break;
                case 9:
                    GDTActionTrackAdapter.reportCheckoutActionWithContentType("皮肤", "皮肤1号", "P_1001", 1, true, "金币", "USD");
                    break;
                case 10:
                    GDTActionTrackAdapter.reportPurchaseActionWithContentType("皮肤", "皮肤1号", "P_1001", 1, "微信", "USD", 1);
                    break;
                case 11:
                    GDTActionTrackAdapter.reportAddPaymentChannelActionWithChannel("支付宝");
                    break;
                case 12:
                    GDTActionTrackAdapter.reportRateActionWithRate(4.5f);
                    break;
                case 13:
                    GDTActionTrackAdapter.reportShareActionWithChannel("QQ");
                    break;
            }
        }
    }
}
