/// <summary>
/// Statistics of the current session.
/// </summary>
public class GameStatistics
{
    public int StartTimeStamp { get; private set; }

    public void Init()
    {
        StartTimeStamp = TimeHelp.NowTimeStampTicks;
    }
}

/// <summary>
/// Replaced by the riddle controller; kept for the obsolete GameDataManager member.
/// </summary>
public class RiddleGameData
{
}
