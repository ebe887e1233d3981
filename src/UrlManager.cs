/*
 * Picks the link set for the running channel from the ChannelUrlAssets under Resources/Url and
 * opens its links. Init must run before OpenChannel; once it has, _CurrentChannelUrl is never
 * null: the matching asset, else the TapTap asset, else a newly created instance.
 */
using UnityEngine;

public class UrlManager : Singleton<UrlManager>
{
    public ChannelUrlAssets _CurrentChannelUrl;
    private ChannelUrlAssets[] _channelUrl;
    private ChannelUrlAssets _defaultChannelUrl;

    public void Init()
    {
        _channelUrl = Resources.LoadAll<ChannelUrlAssets>("Url");
        if (_channelUrl == null || _channelUrl.Length <= 0)
        {
            Debug.LogError("Can not find url assets");
            _CurrentChannelUrl = new ChannelUrlAssets();
            return;
        }
        ChannelType type = ChannelString.GetChannelID();
        Debug.Log(string.Format("LoadAllAssetsFrom Resources/Url , count = {0}",_channelUrl.Length));
        Debug.Log(string.Format("find url assets ,current type = {0}" , type));
        ChannelUrlAssets temp = null;
        // Example: for a channel with no asset and assets [TapTap, A], the loop runs to the end,
        // records TapTap as the default and leaves the current set null, so the fallback below
        // uses TapTap. If several assets match, the first wins; of several TapTap ones, the last
        // seen before stopping is kept.
        for (int i = 0, max = _channelUrl.Length; i < max; ++i)
        {
            temp = _channelUrl[i];
            if (temp.type == ChannelType.TapTap)
            {
                _defaultChannelUrl = temp;
            }
            if (temp.type == type)
            {
                _CurrentChannelUrl = temp;
                break;
            }
        }
        if (null == _CurrentChannelUrl)
        {
            Debug.LogWarning(string.Format("未能正确读取url配置, type={0} ,使用默认配置" , type));
            if (null == _defaultChannelUrl)
            {
                Debug.LogError("未能获取默认url配置");
                _CurrentChannelUrl = new ChannelUrlAssets();
                return;
            }
            else
            {
                _CurrentChannelUrl = _defaultChannelUrl;
            }
        }
    }
    /// <summary>
    /// 打开渠道配置的链接
    /// </summary>
    /// <param name="type"></param>
    /// <returns>是否打开成功</returns>
    public bool OpenChannel(LinkType type)
    {
        // Only possible before Init has run.
        if (null == _CurrentChannelUrl)
        {
            return false;
        }
        string url = "";
        switch (type)
        {
            case LinkType.Channel_MainPage:
                url = _CurrentChannelUrl.mainPage;
                break;
            case LinkType.Channel_RateUs:
                url = _CurrentChannelUrl.rateUs;
                break;
            case LinkType.Channel_MoreGame1:
                url = _CurrentChannelUrl.moreGame1;
                break;
            case LinkType.Channel_MoreGame2:
                url = _CurrentChannelUrl.moreGame2;
                break;
            case LinkType.Channel_MoreGame3:
                url = _CurrentChannelUrl.moreGame3;
                break;
            case LinkType.Channel_MoreGame4:
                url = _CurrentChannelUrl.moreGame4;
                break;
            case LinkType.Channel_MoreGame5:
                url = _CurrentChannelUrl.moreGame5;
                break;
            case LinkType.Channel_MoreGame6:
                url = _CurrentChannelUrl.moreGame6;
                break;
            case LinkType.Channel_MoreGame7:
                url = _CurrentChannelUrl.moreGame7;
                break;
            case LinkType.Channel_MoreGame8:
                url = _CurrentChannelUrl.moreGame8;
                break;
            default:
                return false;
        }
        // True only when a non-empty link was passed to Application.OpenURL; unknown link types
        // already returned false above.
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
        return !string.IsNullOrEmpty(url);
    }
}
