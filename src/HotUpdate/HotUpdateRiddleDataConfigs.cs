/*
 * Serializable data for a hot update of riddle levels: new language data, plus replacement level,
 * trigger and text configs for each level ID.
 */
using System.Collections.Generic;



namespace HotUpdate
{
    [System.Serializable]
    public class HotUpdateRiddleDataConfigs
    {
        public LanguageData updateLanguageData;
        public List<HotUpdateRiddleDataConfig> configs;
    }

    [System.Serializable]
    public class HotUpdateRiddleDataConfig
    {
        public int levelID;
        public RiddleLevelConfig updateRiddleLevelConfigs;
        public RiddleTriggerConfig updateRiddleTriggerConfigs;
        public List<RiddleTextConfig> updateRiddleTextConfigs;

        /// <summary>
        /// Stores the given references as they are; the text config list is shared with the caller,
        /// not copied.
        /// </summary>
        public HotUpdateRiddleDataConfig(int levelID, 
            RiddleLevelConfig updateRiddleLevelConfigs, RiddleTriggerConfig updateRiddleTriggerConfigs, List<RiddleTextConfig> updateRiddleTextConfigs)
        {
            this.levelID = levelID;
            this.updateRiddleLevelConfigs = updateRiddleLevelConfigs;
            this.updateRiddleTriggerConfigs = updateRiddleTriggerConfigs;
            this.updateRiddleTextConfigs = updateRiddleTextConfigs;
        }

    }
}
