namespace Achieve
{
    /// <summary>
    /// An achievement at run time, carried by the achievement events.
    /// </summary>
    public class BaseAchieve
    {
        public AchieveConfig _AchieveConfig;

        public BaseAchieve(AchieveConfig config)
        {
            _AchieveConfig = config;
        }
    }

    public enum ConditionType
    {
    }
}
