using System;

namespace DailyMission
{
    /// <summary>
    /// One daily mission at run time: its config and the player's progress on it.
    /// </summary>
    public class BaseDailyMissionInfo
    {
        public DailyMissionConfig _Config;
        public MissionProgress _MissionProgress;

        public BaseDailyMissionInfo(DailyMissionConfig config, MissionProgress progress)
        {
            _Config = config;
            _MissionProgress = progress;
        }

        /// <summary>
        /// True once the progress reaches the config's target.
        /// </summary>
        public bool CheckMissionProgress()
        {
            return _MissionProgress.Progress >= _Config.NeedValue;
        }
    }

    [Serializable]
    public class DailyMissionConfig
    {
        public string ID;
        public int NeedValue;
    }

    [Serializable]
    public class MissionProgress
    {
        public int Progress;
        /// <summary>The bonus has been claimed.</summary>
        public bool IsComplete;
    }
}
