/*
 * Keeps each riddle level's progress in a dictionary for lookup, but stores it as the list _Datas,
 * because Unity's serializer does not write dictionaries. OnBeforeSerialize copies the dictionary
 * into the list, and OnAfterDeserialize rebuilds the dictionary from it. Get adds missing levels
 * on demand, and TotalClearCount adds up the clears of every stored level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress of each riddle level, keyed by level ID (1000 + order).
/// </summary>
[Serializable]
public class RiddleStates : ISerializationCallbackReceiver
{
    public Dictionary<int, RiddleLevelState> DataDic = new Dictionary<int, RiddleLevelState>();

    [SerializeField]
    private List<RiddleLevelState> _Datas = new List<RiddleLevelState>();

    public void OnAfterDeserialize()
    {
        Utility_DicSerializ<RiddleLevelState, int>.List2Dic(_Datas, out DataDic, (x) => x.ID);
    }

    public void OnBeforeSerialize()
    {
        Utility_DicSerializ<RiddleLevelState, int>.Dic2List(DataDic, out _Datas);
    }

    /// <summary>
    /// Never returns null: an unknown level gets a fresh, uncleared state.
    /// </summary>
    public RiddleLevelState Get(int levelID)
    {
        RiddleLevelState state = DataDic.TryGetDicValue(levelID);
        if (state == null)
        {
            // The new state goes into the dictionary, so the next save writes it even while
            // ClearCount is 0.
            state = new RiddleLevelState() { ID = levelID };
            DataDic[levelID] = state;
        }
        return state;
    }

    public int TotalClearCount()
    {
        int total = 0;
        foreach (var state in DataDic.Values)
        {
            // Repeat clears all count, so a level cleared 3 times adds 3.
            total += state.ClearCount;
        }
        return total;
    }
}

[Serializable]
public class RiddleLevelState
{
    public int ID;
    public int ClearCount;
}
