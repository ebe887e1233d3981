using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnswerGameSystem
{
    public interface IAnswerGame
    {
    }

    /// <summary>
    /// Extra bonus of a question; the values are the config's BonusType codes, 0 meaning none.
    /// </summary>
    public enum AnswerBonusType
    {
        ClassCommittee = 1,
        LearnPoint = 2,
        StarPoint = 3,
    }

    /// <summary>
    /// One question: Question, Right_1 and Error_1 are language keys.
    /// </summary>
    [Serializable]
    public class AnswerData
    {
        public string ID;
        public int Difficulty;
        public string Question;
        public string Right_1;
        public string Error_1;
    }

    /// <summary>
    /// The question at one order of a round: its difficulty range and bonuses.
    /// </summary>
    [Serializable]
    public class AnswerConfig
    {
        public int Order;
        public int Difficulty_Min;
        public int Difficulty_Max;
        public string BasicBonusValue;
        public int BonusType;
        public string BonusValue;

        public string GetBonusValue()
        {
            return BonusType == 0 ? string.Empty : BonusValue;
        }
    }

    [Serializable]
    public class AnswerConfigs
    {
        public List<AnswerConfig> answerConfigs;
    }

    /// <summary>
    /// The question bank; Datas groups the questions by difficulty after load.
    /// </summary>
    [Serializable]
    public class AnswerDatabase : ISerializationCallbackReceiver
    {
        public List<AnswerData> answerDatas;

        public Dictionary<int, List<AnswerData>> Datas = new Dictionary<int, List<AnswerData>>();

        public void OnAfterDeserialize()
        {
            Datas = new Dictionary<int, List<AnswerData>>();
            foreach (var data in answerDatas)
            {
                List<AnswerData> list;
                if (!Datas.TryGetValue(data.Difficulty, out list))
                {
                    list = new List<AnswerData>();
                    Datas[data.Difficulty] = list;
                }
                list.Add(data);
            }
        }

        public void OnBeforeSerialize()
        {
        }
    }

    /// <summary>
    /// Today's quiz plays, saved in the play state.
    /// </summary>
    [Serializable]
    public class AnswerGameState
    {
        public int TodayPlayTimes;
        public int TodayBonusLimitTimes;
        public int LastPlayCDTimeStamp;
        /// <summary>The day index the counters belong to.</summary>
        public int LastCountDay;

        /// <summary>
        /// Starts the counters afresh on a new day.
        /// </summary>
        public void CheckPlayTimes()
        {
            int today = TimeHelp.GetStampDay(TimeHelp.NowTimeStampTicks);
            if (today > LastCountDay)
            {
                LastCountDay = today;
                TodayPlayTimes = 0;
                TodayBonusLimitTimes = 0;
            }
        }
    }
}
