/// <summary>
/// Types carried by event payloads in EventCentre.cs whose systems live outside this part of the game.
/// </summary>
public class ExcavateBlock
{
}

public class ScoreCreator
{
}

public enum OnChooseRateUsButtonType
{
}

namespace Excavate
{
    public class ExcavateTreasure
    {
    }
}

namespace GameNotification
{
    public enum NotificationType
    {
    }
}
