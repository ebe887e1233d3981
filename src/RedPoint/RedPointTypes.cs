namespace RedPoint
{
    public enum RedPointType
    {
        NewCharacter,
        MissionComplete,
        AchieveBonus,
        RecallItemFragFullCollect,
    }

    /// <summary>
    /// Shows a red dot for one type of notice; RedPointManager notices it when its data changes.
    /// </summary>
    public interface IRedPointReceiver
    {
        RedPointType NoticeType { get; }

        RedPointDataCheck GetCondition();

        void Notice(RedPointDataCheck args);
    }

    public interface IRedPointManager
    {
    }
}
