/*
 * Controls the quiz mode. It decides whether the mode is unlocked, picks questions by order and
 * difficulty, opens the quiz window and owns the statistics dictionary that AnswerGame writes
 * into. It also derives the daily attempt limit, the remaining attempts, the cooldown between runs
 * and the question count per run from config, saved state and character bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnswerGameSystem
{
    public class AnswerGameCtrl : BaseCtrl<AnswerGameCtrl>
    {
        public Dictionary<int, AnswerStatistics> _AnswerStatistics;

        /// <summary>
        /// Unlocked once the student count reaches AnswerNeedStudent: with a requirement of 5, four
        /// students give false and five give true.
        /// </summary>
        public bool _GameUnlocked
        {
            get
            {
                int needStudentCountAtLeast = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerNeedStudent;
                return Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count >= needStudentCountAtLeast;
            }
        }
        public AnswerConfigs _AnswerConfigs
        {
            get { return Singleton<LocalConfigsCtrl>.Instance._AnswerConfigs; }
        }
        public AnswerDatabase _AnswerDataBase
        {
            get { return Singleton<LocalConfigsCtrl>.Instance._AnswerDataBase; }
        }

        public GameView_Answer _View { get; private set; }

        public AnswerGameState _State
        {
            get { return Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState; }
        }

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public AnswerData GetAnswerData(int order, List<AnswerData> except)
        {
            var config = GetAnswerConfig(order);
            if (config == null)
            {
                Debug.LogError("Canot find data order = " + order);
                return null;
            }
            // The int overload excludes the maximum, so with Difficulty_Min 1 and Difficulty_Max 3
            // only 1 or 2 is drawn; equal bounds yield that value.
            int diff = UnityEngine.Random.Range(config.Difficulty_Min, config.Difficulty_Max);
            // A difficulty with no bucket returns null without logging, and AnswerGame.Next then
            // shows no question.
            if (!_AnswerDataBase.Datas.ContainsKey(diff))
                return null;
            var questions = _AnswerDataBase.Datas[diff];
            List<AnswerData> _list = new List<AnswerData>();
            // With a null except list the filter is skipped and _list stays empty, so the fallback
            // below is taken.
            if (except != null)
            {
                foreach (AnswerData item in questions)
                {
                    if (!except.Contains(item))
                        _list.Add(item);
                }
            }
            // When every question in the bucket has been shown already, an error is logged and one
            // is drawn from the whole bucket, so a repeat is returned rather than null.
            if (_list.Count == 0)
            {
                Debug.LogError(string.Format("题库过少,序号{0}，难度{1}", order, diff));
                return _AnswerDataBase.Datas[diff][UnityEngine.Random.Range(0, _AnswerDataBase.Datas[diff].Count)];
            }
            
            int rand = UnityEngine.Random.Range(0, _list.Count);
            rand = Mathf.Clamp(rand, 0, _list.Count);
            return _list[rand];
        }

        public AnswerConfig GetAnswerConfig(int order)
        {
            return _AnswerConfigs.answerConfigs.Find(x=>x.Order==order);
        }

        public void StartGame()
        {
            // A new dictionary is created for each run; AnswerGame reads it through the singleton,
            // so the previous run's statistics are dropped here.
            _AnswerStatistics=new Dictionary<int, AnswerStatistics>();
            _View = MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_Answer>(GameViewName.GameView_Answer);
        }

        public void FinishGame()
        {
            _View = null;
        }

        
        /// <summary>
        /// ClassCommittee values get a seconds suffix, LearnPoint values go through ToScientific,
        /// and StarPoint values get only a plus sign; any other type yields an empty string.
        /// </summary>
        public static string GetAnswerBonusStr(AnswerBonusType bonusType, string bonusValue)
        {
            switch (bonusType)
            {
                case AnswerBonusType.ClassCommittee:
                    return string.Format("+{0}秒", bonusValue);
                case AnswerBonusType.LearnPoint:
                    return string.Format("+{0}", bonusValue.ToScientific());
                case AnswerBonusType.StarPoint:
                    return string.Format("+{0}", bonusValue);
            }
            return string.Empty;
        }

        public void SetViewPause(bool isPause)
        {
            if (null != _View && _View.IsOpen)
            {
                _View.SetPause(isPause);
            }
        }

        /// <summary>
        /// 获取课题答题次数上限
        /// </summary>
        /// <returns></returns>
        public int GetTimesLimitTotal()
        {
            // CheckPlayTimes runs on the saved state before TodayBonusLimitTimes is read below, so
            // any change it makes is included in the total.
            Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState.CheckPlayTimes();
            int fixValue = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerLimitPerdayOrigin + Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState.TodayBonusLimitTimes;
            int bonus1 = 0;
            bonus1 += GetTimesLimitBonusFromCollectStudent();
            float grow;
            Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1015,out grow,0);
            int bonus2 = Mathf.RoundToInt(grow);
            // Example: origin 5, today's bonus 1, two student thresholds met and a character 1015
            // bonus of 1.6, rounded to 2, give 10.
            int limitTimes = fixValue + bonus1 + bonus2;
            return limitTimes;
        }

        /// <summary>
        /// 获取课题答题次数上限的奖励
        /// </summary>
        /// <returns></returns>
        public int GetTimesLimitBonusFromCollectStudent()
        {
            int bonus = 0;
            string[] str = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerLimitPerday_OverStudentBonus;
            if (str != null)
            {
                int unlock;
                var studentCount = Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count;
                // Counts the thresholds met, in any order: thresholds 10, 20 and 30 with 25
                // students give 2. Each entry must parse as an int, or int.Parse throws.
                for (int i = 0; i < str.Length; i++)
                {
                    unlock = int.Parse(str[i]);
                    if (studentCount >= unlock)
                    {
                        bonus++;
                    }
                }
            }
            return bonus;
        }


        public int GetAnswerTimesRemain()
        {
            int totalLimit = Singleton<AnswerGameCtrl>.Instance.GetTimesLimitTotal();
            // Clamped at zero, so times used above the limit give 0 rather than a negative count.
            return Mathf.Max(0, totalLimit - Singleton<AnswerGameCtrl>.Instance.GetTimesUsed());
        }

        public int GetTimesUsed()
        {
            return Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState.TodayPlayTimes;
        }

        public int GetColdTimeRemain()
        {
            int passed = TimeHelp.NowTimeStampTicks - _State.LastPlayCDTimeStamp;
            int cd = Singleton<LocalConfigsCtrl>.Instance._GameConfig.PerAnserCD;
            // Example: a cooldown of 300 with 120 elapsed since LastPlayCDTimeStamp leaves 180;
            // AnswerItem shows this value as seconds.
            int remain = Mathf.Max(0, cd - passed);
            return remain;
        }


        public int GetQuestionLimit()
        {
            int normalQuestion = 10;
            int add = 0;
            float grow;
            Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1010, out grow, 0);
            // The cast truncates, so a bonus of 2.9 adds 2 questions to the base 10.
            add = (int)grow;
            return normalQuestion + add;
        }
    }
}
