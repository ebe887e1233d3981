using System;

public static class TimeHelp
{
    /// <summary>
    /// Now, in seconds since the Unix epoch.
    /// </summary>
    public static int NowTimeStampTicks
    {
        get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    /// <summary>
    /// Index of the local calendar day of a stamp; days change at local midnight.
    /// </summary>
    public static int GetStampDay(int stamp)
    {
        DateTime local = DateTimeOffset.FromUnixTimeSeconds(stamp).ToLocalTime().DateTime;
        return (int)(local.Date - DateTime.UnixEpoch).TotalDays;
    }
}
