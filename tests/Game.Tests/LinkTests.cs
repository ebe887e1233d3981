/*
 * Checks channel links on a booted game. UrlManager, UrlHelper and UrlButtonHelper open pages,
 * which are recorded in Application.OpenedUrls, and they return false or open nothing for links
 * the channel has no address for. A channel name without its own link asset falls back to the
 * TapTap links. The second test checks that the TapTap client reports not installed and that a
 * WebviewObject wires its button only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Sdk = EVVANOR.EVVANOR;

public class LinkTests
{
    const string Page = "https://www.taptap.com/app/YOUR_TAPTAP_APP_ID";

    [Fact]
    public void ChannelLinksOpenFromManagerHelperAndButton()
    {
        TestEnv.Boot();
        var urls = Singleton<UrlManager>.Instance;
        Assert.Equal(ChannelType.TapTap, ChannelString.GetChannelID());

        Assert.True(urls.OpenChannel(LinkType.Channel_MainPage));
        Assert.True(urls.OpenChannel(LinkType.Channel_RateUs));
        Assert.True(urls.OpenChannel(LinkType.Channel_MoreGame1));
        // MoreGame2 has no address for this channel and Sina is not a channel link, so both return
        // false and open nothing.
        Assert.False(urls.OpenChannel(LinkType.Channel_MoreGame2));
        Assert.False(urls.OpenChannel(LinkType.Sina));
        Assert.Equal(new[] { Page, Page + "/review", "https://www.taptap.com/developer/YOUR_TAPTAP_DEVELOPER_ID" }, Application.OpenedUrls);

        Application.OpenedUrls.Clear();
        UrlHelper.OpenURL(LinkType.Channel_MoreGame8);
        // An empty link and an empty string open nothing; Sina does open through UrlHelper, even
        // though OpenChannel refused it.
        UrlHelper.OpenURL("");
        UrlHelper.OpenURL(LinkType.Sina);
        Assert.Equal(new[] { "https://weibo.com/u/1234567890" }, Application.OpenedUrls);
        // MoreGame opens the Pop_MoreGame window instead of a URL.
        UrlHelper.OpenURL(LinkType.MoreGame);
        TestEnv.Tick(2);
        Assert.True(Object.FindObjectOfType<Pop_MoreGame>().gameObject.activeInHierarchy);

        Application.OpenedUrls.Clear();
        var button = new GameObject("Link");
        // The object stays inactive until its fields are set, so its start-up code runs with them
        // in place.
        button.SetActive(false);
        var helper = button.AddComponent<UrlButtonHelper>();
        helper._LinkType = LinkType.Channel_MainPage;
        helper.url = "https://example.com/game";
        button.SetActive(true);
        button.GetComponent<UIButton>().OnPointerClick(new PointerEventData(EventSystem.current));
        // One click opens the channel main page and then the helper's own url.
        Assert.Equal(new[] { Page, "https://example.com/game" }, Application.OpenedUrls);

        // A channel with no asset of its own falls back to TapTap's.
        Sdk.ChannelName = "1";
        var other = new UrlManager();
        other.Init();
        Assert.Equal(Page, other._CurrentChannelUrl.mainPage);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void TapTapIsNotInstalledAndWebviewButtonOpensOnce()
    {
        TestEnv.Reset();
        Assert.False(Singleton<ChannelTapTap>.Instance.IsTapTapInstalled());
        Assert.False(Singleton<ChannelTapTap>.Instance.Open());

        var tool = new GameObject("UserAgreement").AddComponent<UserAgreementTool>();
        var web = new WebviewObject { button = new GameObject("Privacy").AddComponent<Button>(), url = "https://example.com/privacy" };
        web.Init(tool);
        // Init is called twice, yet the click opens the page only once.
        web.Init(tool);
        web.button.OnPointerClick(new PointerEventData(EventSystem.current));

        Assert.Equal(new[] { "https://example.com/privacy" }, Application.OpenedUrls);
        Assert.Empty(TestEnv.Errors);
    }
}
