using UnityEngine;

public enum ChannelType
{
    TapTap,
}

public enum LinkType
{
    Sina,
    MoreGame,
    Channel_MainPage,
    Channel_RateUs,
    Channel_MoreGame1,
    Channel_MoreGame2,
    Channel_MoreGame3,
    Channel_MoreGame4,
    Channel_MoreGame5,
    Channel_MoreGame6,
    Channel_MoreGame7,
    Channel_MoreGame8,
}

public static class ChannelString
{
    /// <summary>
    /// The channel this build is made for, as the SDK names it.
    /// </summary>
    public static ChannelType GetChannelID()
    {
        return (ChannelType)System.Enum.Parse(typeof(ChannelType), EVVANOR.EVVANOR.ChannelName);
    }
}

/// <summary>
/// The links of one channel, under Resources/Url.
/// </summary>
public class ChannelUrlAssets : ScriptableObject
{
    public ChannelType type;
    public string mainPage;
    public string rateUs;
    public string moreGame1;
    public string moreGame2;
    public string moreGame3;
    public string moreGame4;
    public string moreGame5;
    public string moreGame6;
    public string moreGame7;
    public string moreGame8;
}
