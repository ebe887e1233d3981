namespace GameView
{
    /// <summary>
    /// Riddle level progress. Levels open one after another: level ID 1000 + order, the first
    /// (1001) open from the start and each clear opening the next.
    /// </summary>
    public class RiddleCtrl : Singleton<RiddleCtrl>
    {
        RiddleStates _States
        {
            get { return Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates; }
        }

        public int GetLastUnlockLevelID()
        {
            int lastCleared = 1000;
            foreach (var state in _States.DataDic.Values)
            {
                if (state.ClearCount > 0 && state.ID > lastCleared)
                    lastCleared = state.ID;
            }
            return lastCleared + 1;
        }

        /// <summary>
        /// Riddle clears in total, as character level-ups count them.
        /// </summary>
        public int GetTotalLevelCount()
        {
            return _States.TotalClearCount();
        }
    }
}

/// <summary>
/// Hot-update entries of the riddle configs, applied by the riddle game.
/// </summary>
[System.Serializable]
public class RiddleLevelConfig
{
}

[System.Serializable]
public class RiddleTriggerConfig
{
}

[System.Serializable]
public class RiddleTextConfig
{
}
