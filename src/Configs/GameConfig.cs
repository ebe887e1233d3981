using System;

[Serializable]
public class GameConfig
{
    /// <summary>看广告 加校长工作时间（秒）</summary>
    public int SchoolMasterRewardDuration;
    /// <summary>每次答题后的冷却（秒）</summary>
    public int PerAnserCD;
    public int AnswerNeedStudent;
    public int AnswerLimitPerdayOrigin;
    /// <summary>Student-count thresholds, each giving one more play a day.</summary>
    public string[] AnswerLimitPerday_OverStudentBonus;
    public int UnlockFunc_Character_Level;
}
