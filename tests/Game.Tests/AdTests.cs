/*
 * Xunit tests that drive the game's ad, SDK and purchase code through TestEnv. Each test boots or
 * resets the environment, listens on EventCentre or EventCenter events or wraps AdManager
 * callbacks, then makes calls. It then advances frames with TestEnv.Tick or TestEnv.Run before
 * checking what was logged, broadcast or paid. Reward callbacks are expected a frame after the ad
 * is asked for, not during the call, so most checks come in pairs around a Tick. Every test checks
 * that TestEnv.Errors is empty once its ad calls are done.
 */
using System.Collections.Generic;
using System.Reflection;
using EVVANOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Sdk = EVVANOR.EVVANOR;

public class AdTests
{
    /// <summary>
    /// Static non-public members, used to read GDTAdsMgr's private static m_Ad.
    /// </summary>
    const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic;

    static AdPlayManager Ads => Singleton<AdPlayManager>.Instance;
    /// <summary>
    /// One shared args object: the no-fill test expects this same instance back, and its
    /// _EventValueID_Format is what the events and GA log lines carry.
    /// </summary>
    static readonly PlayRewardArgs Args = new PlayRewardArgs { _EventValueID_Format = "Ad_Test" };

    [Fact]
    public void FilledRewardPaysAFrameLaterAndBadCallsAreRefused()
    {
        TestEnv.Boot();
        // Events are recorded as "Type:id" strings so the order of start, success and close can be
        // compared as a whole.
        var events = new List<string>();
        foreach (var type in new[] { GameEventType.StartPlayReward, GameEventType.PlayRewardSuc })
            EventCentre.AddListener<PlayRewardArgs>(type, a => events.Add(type + ":" + a._EventValueID_Format));
        EventCentre.AddListener(GameEventType.RewardClosed_Noargs, () => events.Add("Closed"));
        int paid = 0;

        Assert.Same(UIRoot.Instance.m_Canvas, Sdk.Instance.canvas);
        // A null args and a null callback are both refused: RewardShownCount stays 0 after either
        // call.
        Ads.PlayReward(null, Args);
        Ads.PlayReward(() => paid++, null);
        Assert.Equal(0, AdManager.Instance.RewardShownCount);

        // IsPlayingAD holds while the callback runs.
        Ads.PlayReward(() => paid += Ads.IsPlayingAD ? 1 : 10, Args);
        // Only the start event fires during the call. On the next Tick the callback adds 1,
        // because IsPlayingAD is still true then; it would add 10 if it were not.
        Assert.Equal(new[] { "StartPlayReward:Ad_Test" }, events);
        Assert.True(Ads.IsPlayingAD);
        Assert.Equal(0, paid);
        Assert.Contains("AdManager.ShowRewardAd(A_Config)", TestEnv.Log);
        // The charge order id is the third space-separated word of the first ChargeRequest line,
        // so "GA ChargeRequest 17 x" gives "17"; the success line must carry the same id.
        string order = TestEnv.Log.Find(l => l.StartsWith("GA ChargeRequest ")).Split(' ')[2];

        TestEnv.Tick();
        Assert.Equal(1, paid);
        Assert.False(Ads.IsPlayingAD);
        Assert.Equal(new[] { "StartPlayReward:Ad_Test", "PlayRewardSuc:Ad_Test", "Closed" }, events);
        Assert.Contains("GA ChargeSuccess " + order + " Ad_Test", TestEnv.Log);

        // Feed ads: a shown one stays up while free.
        Ads.ShowExpressFeedAd();
        // While IsExpressFeedFree is set, HideExpressFeedAd leaves the feed ad shown; clearing the
        // flag lets the next hide take it down.
        AdPlayManager.IsExpressFeedFree = true;
        Ads.HideExpressFeedAd();
        Assert.True(AdManager.Instance.IsExpressFeedShown);
        AdPlayManager.IsExpressFeedFree = false;
        Ads.HideExpressFeedAd();
        Assert.False(AdManager.Instance.IsExpressFeedShown);

        // Offline the SDK config request fails and no random config is set.
        for (int i = 0; i < 200 && !TestEnv.Log.Exists(l => l.StartsWith("HttpRequest http://www.sdk-config.example/")); i++)
        { System.Threading.Thread.Sleep(50); TestEnv.Tick(); }
        // The loop above polls up to 200 times with 50 ms sleeps, about 10 s, ticking each time
        // until the request line appears; that line must then report failure.
        Assert.Contains(TestEnv.Log, l => l.StartsWith("HttpRequest http://www.sdk-config.example/") && l.Contains("failed"));
        Assert.Null(AdRandomCtr.RandomConfig);

        // Init runs once: a second call does not hand OnRewardClose on again.
        AdManager.OnRewardClose = null;
        // OnRewardClose was cleared just before, so a second Init that set it again would show up
        // as non-null.
        Ads.Init();
        Assert.Null(AdManager.OnRewardClose);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void NoFillShowsMessageAndBroadcastsNotFill()
    {
        TestEnv.Boot();
        PlayRewardArgs notFill = null;
        EventCentre.AddListener<PlayRewardArgs>(GameEventType.RewardNotFill, a => notFill = a);
        // RewardFill off makes the reward request come back without fill.
        AdManager.Instance.RewardFill = false;
        int paid = 0;

        Ads.PlayReward(() => paid++, Args);
        TestEnv.Tick(2);

        // After two frames RewardNotFill carries the same Args, nothing is paid, and the no-fill
        // message shows in UIHints' EmojiMessage text.
        Assert.Same(Args, notFill);
        Assert.False(Ads.IsPlayingAD || paid > 0);
        Assert.Equal("没有获取到视频，请检查您的网络后重试。",
            UIHints.Instance.GetComponentInChildren<Emoji.EmojiMessage>()._Text.text);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void PlayerChainCountsTTAdPlaysFallsBackAndResetsOnANewDay()
    {
        TestEnv.Boot();
        // The reward controller is private, so it is read by reflection to swap in a TTADReward
        // main player with an AdmobReward fallback.
        var ctrl = (RewardCtrl)typeof(AdPlayManager).GetField("_RewardCtrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Ads);
        var tt = new TTADReward();
        tt.AddFallBack(new AdmobReward());
        ctrl._MainPlayer = tt;
        int paid = 0;
        // With 20 plays already made, the next play is the last the limit allows, so it shows
        // A_TTAd and the saved count becomes 21.
        Ads._Datas._TTAdPlayTimes = 20;

        // The last play the limit allows is counted and saved.
        Ads.PlayReward(() => paid++, Args);
        TestEnv.Tick();
        Assert.Contains("AdManager.ShowRewardAd(A_TTAd)", TestEnv.Log);
        Assert.Equal(21, LocalDataManager.Load<AdPlayDatas>()._TTAdPlayTimes);

        // Past the limit the fallback plays; with no fallback the automatic source does.
        Ads.PlayReward(() => paid++, Args);
        TestEnv.Tick();
        Assert.Contains("AdManager.ShowRewardAd(A_Admob)", TestEnv.Log);
        // A fresh TTADReward has no fallback, so this play goes to A_Auto. The count is expected
        // to stay at 21 across both fallback plays.
        ctrl._MainPlayer = new TTADReward();
        Ads.PlayReward(() => paid++, Args);
        TestEnv.Tick();
        Assert.Contains("AdManager.ShowRewardAd(A_Auto)", TestEnv.Log);
        Assert.Equal(3, paid);
        Assert.Equal(21, Ads._Datas._TTAdPlayTimes);

        // The count is reset when the save is loaded on a later day, not for a clock set back.
        foreach (int days in new[] { 2, -1 })
        {
            // A stamp 2 days ahead looks like a clock set back, so 21 is kept. A stamp 1 day
            // behind makes now a later day, so loading resets the count to 0. The 2-day case runs
            // first, while the count is still 21.
            Ads._Datas._LastInitStamp = TimeHelp.NowTimeStampTicks + days * 86400;
            TestEnv.Save.SaveAdPlayDatas();
            TestEnv.Save.Load();
            Assert.Equal(days > 0 ? 21 : 0, Ads._Datas._TTAdPlayTimes);
        }
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void GdtAdsMgrLoadsItsConfigOrDoesNothing()
    {
        // Reset rather than Boot, because GDTAdsMgr is created by hand for each channel.
        TestEnv.Reset();
        Sdk.ChannelName = "NoSuchChannel";
        GDTAdsMgr.Create();
        // An unknown channel has no GDTAdAsset resource. Create logs exactly one error naming the
        // path, and afterwards nothing is ready and the reward callback is never called.
        Assert.Single(TestEnv.Errors);
        Assert.Contains("Resources/Android/NoSuchChannel/GDTAdAsset", TestEnv.Errors[0]);
        bool? rewarded = null;
        GDTAdsMgr.ShowRewardAd(r => rewarded = r);
        TestEnv.Tick();
        Assert.False(rewarded.HasValue || GDTAdsMgr.IsRewardAdLoadReady() || GDTAdsMgr.IsBannerLoadReady());

        TestEnv.Reset();
        Sdk.ChannelName = "TapTap";
        GDTAdsMgr.Create();
        Assert.Same(GDTAdsMgr.Instance, GameObject.Find("GDTAdsMgr").GetComponent<GDTAdsMgr>());
        // m_Ad is a private static, read with Statics, to check the TapTap asset's app id and the
        // ad's shown flags.
        var ad = (GDT_AD_Android)typeof(GDTAdsMgr).GetField("m_Ad", Statics).GetValue(null);
        Assert.Equal("YOUR_GDT_APP_ID", ad.config.appId);
        string played = null;
        EventCenter.SetEvent(this, EventCenterName.PlayVideoName, o => played = (string)o);
        GDTAdsMgr.ShowRewardAd(r => rewarded = r);
        GDTAdsMgr.ShowBannerAd();
        GDTAdsMgr.ShowIntertertalAd();
        GDTAdsMgr.ShowExpressFeedAd();
        GDTAdsMgr.HideBannerAd();
        Assert.Equal("A_GDT", played);
        // The video name is raised at once, but the reward result waits for the next Tick.
        Assert.Null(rewarded);
        TestEnv.Tick();
        Assert.True(rewarded);
        Assert.True(!ad.IsBannerShown && ad.IsExpressFeedShown && ad.InterstitialShownCount == 1);
        Assert.Empty(TestEnv.Errors);

        var dict = new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 };
        string json = JsonUtility.ToJson(new SerializationDictionary<string, int>(dict));
        // JsonUtility round-trips the dictionary. When values is shorter than keys, ToDictionary
        // is expected to keep only the keys that have a value, here a:1.
        Assert.Equal(dict, JsonUtility.FromJson<SerializationDictionary<string, int>>(json).ToDictionary());
        var shorter = JsonUtility.FromJson<SerializationDictionary<string, int>>("{\"keys\":[\"a\",\"b\"],\"values\":[1]}");
        Assert.Equal(new Dictionary<string, int> { ["a"] = 1 }, shorter.ToDictionary());
    }

    [Fact]
    public void SdkTestButtonsSetTheText()
    {
        TestEnv.Reset();
        var go = new GameObject("Test");
        // The object starts inactive so the Test fields are set before it is enabled; after one
        // Tick its canvas must be the SDK's.
        go.SetActive(false);
        var test = go.AddComponent<Test>();
        test.m_canvas = go.AddComponent<Canvas>();
        test.m_Text = new GameObject("Text").AddComponent<Text>();
        go.SetActive(true);
        TestEnv.Tick();
        Assert.Same(test.m_canvas, Sdk.Instance.canvas);

        test.Btn_ShowBanner();
        test.Btn_HideBanner();
        Assert.Equal("隐藏底部广告", test.m_Text.text);
        test.Btn_ShowInter();
        AdManager.Instance.InterFill = false;
        // With InterFill off the second interstitial is not shown, leaving the count at 1.
        test.Btn_ShowInter();
        Assert.Equal(1, AdManager.Instance.InterstitialShownCount);

        string onReward = null;
        var close = AdManager.OnRewardClose;
        // The close handler is wrapped so the text is captured before the original handler runs.
        // The reward text must be set by then, and the close text afterwards.
        AdManager.OnRewardClose = () => { onReward = test.m_Text.text; close(); };
        test.Btn_ShowRewardAd();
        TestEnv.Tick();
        Assert.Equal("服务器配置广告->发放了奖励", onReward);
        Assert.Equal("激励视频关闭了", test.m_Text.text);

        test.Btn_ShowFeedAd();
        test.Btn_ShowCubeAd();
        Assert.True(AdManager.Instance.IsExpressFeedShown && AdManager.Instance.IsClueShown);

        test.Btn_Buy();
        // With AnswerPaidForTest off the buy leaves the text unchanged; once it is on, the
        // purchase succeeds.
        Assert.Equal("激励视频关闭了", test.m_Text.text);
        IAPManager.Instance.AnswerPaidForTest = true;
        test.Btn_Buy();
        Assert.Equal("商品:1购买成功!", test.m_Text.text);

        test.Btn_IsNotificationOpen();
        Assert.Equal("通知未打开", test.m_Text.text);
        // Notifications read as off until the settings button has been pressed.
        test.Btn_OpenNotificationSetting();
        test.Btn_IsNotificationOpen();
        Assert.Equal("通知打开了", test.m_Text.text);

        test.Btn_InitBDTrack();
        test.Btn_updateLevelEvent();
        test.Btn_updateLevelEvent();
        test.Btn_GDTActionTrack(13);
        // 0.6 s of frames are run before the tracking calls are checked; the two level updates are
        // expected to report level 2.
        TestEnv.Run(0.6f);
        Assert.Contains("BDTrackAdapter.registerEvent(cn_teacher)", TestEnv.Log);
        Assert.Contains("BDTrackAdapter.updateLevelEventWithLevel(2)", TestEnv.Log);
        Assert.Contains("GDTActionTrackAdapter.reportShareActionWithChannel(QQ)", TestEnv.Log);
        Assert.Empty(TestEnv.Errors);
    }
}
