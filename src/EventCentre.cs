/*
 * Gives the game one static entry point for events. Each call turns a GameEventType value into its
 * enum name string and forwards it, with an optional argument object, to a single shared
 * GameEventSystem centre. The file also declares the argument classes that travel with those
 * broadcasts. Each argument class implements IGameEventArgs so it satisfies the generic constraint
 * on the typed overloads. Listeners and broadcasters must agree on both the enum value and the
 * argument type for a broadcast to reach them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventCentre
{
    /// <summary>
    /// One static centre is shared by every caller, so listeners added anywhere in the game receive
    /// broadcasts from anywhere else.
    /// </summary>
    private static GameEventSystem.IGameEventCentre eventCentre = new GameEventSystem.GameEventCentre();

    /// <summary>
    /// The key is eventType.ToString(), so two enum members with the same underlying value but
    /// different names map to different keys.
    /// </summary>
    public static void AddListener(GameEventType eventType, GameEventSystem.CallBack callBack)
    {
        eventCentre.AddListener(eventType.ToString(),callBack);
    }

    /// <summary>
    /// The typed overload registers a callback that expects an argument of type T. Pair it with the
    /// matching Broadcast&lt;T&gt; for the same event.
    /// </summary>
    public static void AddListener<T>(GameEventType eventType, GameEventSystem.CallBack<T> callBack) where T : GameEventSystem.IGameEventArgs
    {
        eventCentre.AddListener(eventType.ToString(),callBack);
    }

    /// <summary>
    /// Removal uses the same string key as AddListener. Pass the same delegate that was added, or
    /// nothing registered under that key will match.
    /// </summary>
    public static void RemoveListener(GameEventType eventType, GameEventSystem.CallBack callBack)
    {
        eventCentre.RemoveListener(eventType.ToString(),callBack);
    }

    public static void RemoveListener<T>(GameEventType eventType, GameEventSystem.CallBack<T> callBack) where T : GameEventSystem.IGameEventArgs
    {
        eventCentre.RemoveListener(eventType.ToString(),callBack);
    }

    /// <summary>
    /// Broadcasts without an argument object. Use it for events whose listeners were added through
    /// the non-generic AddListener.
    /// </summary>
    public static void Broadcast(GameEventType eventType)
    {
        eventCentre.Broadcast(eventType.ToString());
    }

    /// <summary>
    /// Sends arg to the typed listeners registered under the event's name. T is inferred from arg's
    /// static type.
    /// </summary>
    public static void Broadcast<T>(GameEventType eventType,T arg) where T : GameEventSystem.IGameEventArgs
    {
        eventCentre.Broadcast(eventType.ToString(),arg);
    }

    
}

/// <summary>
/// Carries the text for a reward prompt as a language key plus optional key arguments. Everything
/// is resolved to text only when GetValueFormatLanguage is called.
/// </summary>
public class PlayRewardArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// A language key whose translated text is used as the format string.
    /// </summary>
    public string _EventValueID_Format;
    /// <summary>
    /// Language keys for the format arguments. Each key is translated separately and fills the {n}
    /// slot matching its index.
    /// </summary>
    public string[] _EventValueID_FormatValue;
    
    /// <summary>
    /// Translates the format key, then each argument key, in the requested language, and combines
    /// them with string.Format. For example, if the format text is "Get {0} x{1}" and the two
    /// argument keys translate to "Gold" and "5", the result is "Get Gold x5".
    /// </summary>
    public string GetValueFormatLanguage(MultiLanguageType type)
    {
        string formatValue = LanguageManager.Instance.GetText(_EventValueID_Format, type);

        // A null or empty argument array skips string.Format entirely, so the translated format
        // text is returned as is, braces included.
        if(null == _EventValueID_FormatValue || _EventValueID_FormatValue.Length == 0)
            return formatValue;
        
        // A fresh array of the same length keeps translated values in the same order as their
        // keys.
        string[] multiLanguageValue = new string[_EventValueID_FormatValue.Length];
        for(int i = 0,count = _EventValueID_FormatValue.Length;i < count;i++)
        {
            multiLanguageValue[i] = LanguageManager.Instance.GetText(_EventValueID_FormatValue[i],type);
        }

        // The string[] is passed as the params array, so element i fills placeholder {i}. A
        // placeholder index beyond the array length makes string.Format throw FormatException.
        return string.Format(formatValue,multiLanguageValue);
    }
}

/// <summary>
/// appendValue is a string, so listeners get the change as text rather than as a number.
/// </summary>
public class OnChangeLearnPointArgs : GameEventSystem.IGameEventArgs
{
    public string appendValue;
}

/// <summary>
/// isPause holds the pause state given to the listeners of this event.
/// </summary>
public class OnAppPauseArgs : GameEventSystem.IGameEventArgs
{
    public bool isPause;
}

public class OnItemLvUpArgs : GameEventSystem.IGameEventArgs
{
    public string itemID;
    public string itemLv;
}

/// <summary>
/// Names the item to keep levelling up, and isAdBonus tells listeners whether the ad reward
/// applies.
/// </summary>
public class AD_ItemLevelUpContinueArgs : GameEventSystem.IGameEventArgs
{
    public int continueLevelUpItemID;
    public bool isAdBonus;
}

/// <summary>
/// 月考廣告
/// </summary>
public class AD_MonthTestArgs : GameEventSystem.IGameEventArgs
{
    public bool isAdBonus;
}

/// <summary>
/// 期末考廣告
/// </summary>
public class AD_FinalTestArgs : GameEventSystem.IGameEventArgs
{
    public bool isAdBonus;
}

/// <summary>
/// continuesDay is the day count in the sign-in streak at the time of broadcast.
/// </summary>
public class OnSignSucArgs : GameEventSystem.IGameEventArgs
{
    public int continuesDay;
    public bool isAdBonus;
}

/// <summary>
/// 離線廣告
/// </summary>
public class AD_OffLineArgs : GameEventSystem.IGameEventArgs
{
    public bool isAdBonus;
}

public class OnGetOffLineBonusArgs : GameEventSystem.IGameEventArgs{}

public class OnGetHpInShopArgs : GameEventSystem.IGameEventArgs{}

public class OnNoticeGetHPInShopArgs : GameEventSystem.IGameEventArgs
{
    
}

/// <summary>
/// Identifies a hint request by level and by progress within that level.
/// </summary>
public class OnGetADHintArgs : GameEventSystem.IGameEventArgs
{
    public int LevelID;
    public int Progress;
}

public class EducateBonusArgs : GameEventSystem.IGameEventArgs
{
    public bool isAdBonus;
}

public class OnAllRightSelectArgs : GameEventSystem.IGameEventArgs
{
    public bool isNextLevel;
}

public class OnEducateFailArgs : GameEventSystem.IGameEventArgs
{
    public bool selectGiveup;
}

/// <summary>
/// Both values are strings. The field name leveID is spelled this way in the class, and listeners
/// must use that spelling.
/// </summary>
public class PayHintArgs : GameEventSystem.IGameEventArgs
{
    public string leveID;
    public string step;
}

public class AD_UnlockLevel : GameEventSystem.IGameEventArgs
{
    public string LevelID;
}

public class OnChangeStarPointArgs : GameEventSystem.IGameEventArgs
{
    
}

/// <summary>
/// 角色升级事件
/// </summary>
public class OnCharacterLevelUpArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// Pairs the character's configuration with the player's owned data for that character, as they
    /// were when the level-up was broadcast.
    /// </summary>
    public Character.CharacterConfig characterConfig;
    public Character.OwnCharacterData characterData;

    public OnCharacterLevelUpArgs(Character.CharacterConfig characterConfig,Character.OwnCharacterData characterData)
    {
        this.characterConfig = characterConfig;
        this.characterData = characterData;
    }
}

/// <summary>
/// 第一次升级事件
/// </summary>
public class OnCharacterLevelUpFirstArgs : GameEventSystem.IGameEventArgs
{
    public Character.CharacterConfig character;

    public OnCharacterLevelUpFirstArgs(Character.CharacterConfig character)
    {
        this.character = character;
    }
}

/// <summary>
/// 解锁角色事件
/// </summary>
public class OnUnlockCharacterArgs : GameEventSystem.IGameEventArgs
{
    public string characterID;
}

/// <summary>
/// 日常任務完成
/// </summary>
public class OnMissionCompleteArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// Holds the mission info object itself, not a copy of its values, so listeners see any later
    /// changes made to it.
    /// </summary>
    public DailyMission.BaseDailyMissionInfo _Info;

    public OnMissionCompleteArgs(DailyMission.BaseDailyMissionInfo info)
    {
        _Info = info;
    }
}

/// <summary>
/// 日常任務進度更新
/// </summary>
public class OnMissionProgressUpdateArgs : GameEventSystem.IGameEventArgs
{
    public DailyMission.BaseDailyMissionInfo _Info;

    public OnMissionProgressUpdateArgs(DailyMission.BaseDailyMissionInfo info)
    {
        _Info = info;
    }
}

/// <summary>
/// TodayPlayTimes is the play count for today as reported by whoever broadcasts the event.
/// </summary>
public class AnswerStartPlayArgs : GameEventSystem.IGameEventArgs
{
    public int TodayPlayTimes;
}

public class AnswerContinueArgs : GameEventSystem.IGameEventArgs
{
    
}

public class AchieveCompleteArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// Despite its name, the same field is used by the complete, bonus and progress events below to
    /// hold the achievement concerned.
    /// </summary>
    public Achieve.BaseAchieve _CompletedAchieve;
    public AchieveCompleteArgs(Achieve.BaseAchieve completedAchieve)
    {
        _CompletedAchieve = completedAchieve;
    }
}

public class AchieveGetBonusArgs : GameEventSystem.IGameEventArgs
{
    public Achieve.BaseAchieve _CompletedAchieve;
    public AchieveGetBonusArgs(Achieve.BaseAchieve completedAchieve)
    {
        _CompletedAchieve = completedAchieve;
    }
}

public class AchieveProgressUpdateArgs : GameEventSystem.IGameEventArgs
{
    public Achieve.BaseAchieve _CompletedAchieve;
    public AchieveProgressUpdateArgs(Achieve.BaseAchieve completedAchieve)
    {
        _CompletedAchieve = completedAchieve;
    }
}

/// <summary>
/// 完成最後測驗
/// </summary>
public class PopFinalTestCompleteArgs : GameEventSystem.IGameEventArgs
{
    public ScoreCreator _ScoreCreator;
    public PopFinalTestCompleteArgs(ScoreCreator scoreCreator)
    {
        _ScoreCreator = scoreCreator;
    }
}

/// <summary>
/// Several flags describe how the notification popup closed. The popInitiative pair distinguishes
/// opening and closing the popup on purpose.
/// </summary>
public class PopNotificationCloseArgs : GameEventSystem.IGameEventArgs
{
    public bool popInitiativeOpen;
    public bool popInitiativeClose;

    public bool clickedNotifi;
    public bool notifiIsOpen;
    public bool openNotiAndGetBonus;//是否是打开申请通知得到了奖励（仅一次）
}

public class OnClickNotificationArgs : GameEventSystem.IGameEventArgs
{
    public int NotificationID;

    /// <summary>
    /// Casts NotificationID straight to the enum with no check, so an ID with no matching member
    /// still yields an enum value, just an unnamed one.
    /// </summary>
    public GameNotification.NotificationType _Type
    {
        get { return (GameNotification.NotificationType) NotificationID; }
    }
}

public class OnCompleteRiddleGameArgs : GameEventSystem.IGameEventArgs
{
    public string LevelID;
}

public class OnTeacherLevelUpArgs : GameEventSystem.IGameEventArgs
{
    public int PrevLevel;
    public int CurLevel
    {
        // Always one above PrevLevel, so it assumes a level-up of exactly one step. For example,
        // PrevLevel 3 gives CurLevel 4.
        get { return PrevLevel + 1; }
    }

    public string TeacherID;

    public OnTeacherLevelUpArgs(string teacherID, int prevLevel)
    {
        TeacherID = teacherID;
        PrevLevel = prevLevel;
    }
}

public class OnTeacherUnlockedArgs : GameEventSystem.IGameEventArgs
{
    public string TeacherID;

    public OnTeacherUnlockedArgs(string teacherID)
    {
        TeacherID = teacherID;
    }
}

/// <summary>
/// Names the teacher whose preparation started, and the flag says whether the player started the
/// work by clicking.
/// </summary>
public class OnTeacherStartPrepareArgs : GameEventSystem.IGameEventArgs
{
    public string _TeacherID;
    public bool _PlayerActiveWork;//是否是玩家点击的工作

    public OnTeacherStartPrepareArgs(string teacherID,bool playerActiveWork)
    {
        _TeacherID = teacherID;
        _PlayerActiveWork = playerActiveWork;
    }
}

/// <summary>
/// 老师专业度升级
/// </summary>
public class TeacherProfessionalUpArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// Professional level before and after the change. Unlike OnTeacherLevelUpArgs, both values are
    /// given, so the jump can be more than one.
    /// </summary>
    public int prePlv;
    public int curPlv;
    
    public TeacherProfessionalUpArgs(int prePlv, int curPlv)
    {
        this.prePlv = prePlv;
        this.curPlv = curPlv;
    }
}

/// <summary>
/// 處理挖掘區塊碰撞事件
/// </summary>
public class HandleExcavateBlockArgs : GameEventSystem.IGameEventArgs { }

public class BreakExcavateBlockArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// A reference to the block that was broken, so listeners can read its state directly.
    /// </summary>
    public ExcavateBlock _Block;

    public BreakExcavateBlockArgs(ExcavateBlock Block)
    {
        _Block = Block;
    }
}

public class ExcavateGetTreasureArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// The treasure found on this dig.
    /// </summary>
    public Excavate.ExcavateTreasure _CurrentGetBonus;//目前挖到的道具
    /// <summary>
    /// The list is stored by reference. A broadcaster that changes it later also changes what
    /// listeners see.
    /// </summary>
    public List<string> _ExcavateTreasuresBonusID;

    public ExcavateGetTreasureArgs(Excavate.ExcavateTreasure currentGetBonus,List<string> excavateTreasuresBonusID)
    {
        _CurrentGetBonus = currentGetBonus;
        _ExcavateTreasuresBonusID = excavateTreasuresBonusID;
    }
}

/// <summary>
/// Marker types with no data: the event name alone carries the meaning, and the types exist only to
/// satisfy the generic constraint.
/// </summary>
public class UpdateHandleTimesArgs : GameEventSystem.IGameEventArgs { }
public class LoadErrorArgs : GameEventSystem.IGameEventArgs { }
public class SaveErrorArgs : GameEventSystem.IGameEventArgs { }

public class SchoolMasterWorkStartArgs : GameEventSystem.IGameEventArgs { }
public class SchoolMasterWorkEndArgs : GameEventSystem.IGameEventArgs { }
public class SchoolMasterAddTimeArgs : GameEventSystem.IGameEventArgs { }

public class OnPlayerPickUpBulbArgs : GameEventSystem.IGameEventArgs
{
    public string _TeacherID;

    public OnPlayerPickUpBulbArgs(string teacherID)
    {
        _TeacherID = teacherID;
    }
}

public class OnPrepareCompleteArgs : GameEventSystem.IGameEventArgs
{
    public string _TeacherID;

    public OnPrepareCompleteArgs(string teacherID)
    {
        _TeacherID = teacherID;
    }
}

public class OnAddItemArgs : GameEventSystem.IGameEventArgs
{
    public string _ItemID;

    public OnAddItemArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

public class OnUseItemSucArgs : GameEventSystem.IGameEventArgs
{
    public string _ItemID;

    public OnUseItemSucArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

public class OnUseDrinkArgs : GameEventSystem.IGameEventArgs
{
    public string _ItemID;
    public string _TeacherID;

    public OnUseDrinkArgs(string itemID, string teacherID)
    {
        _ItemID = itemID;
        _TeacherID = teacherID;
    }
}

public class OnGetPreparePointBonusArgs : GameEventSystem.IGameEventArgs
{
    public string _TeacherID;
    public string _TotalBonus;
    
    public OnGetPreparePointBonusArgs(string teacherID, string totalBonus)
    {
        _TeacherID = teacherID;
        _TotalBonus = totalBonus;
    }
}

/// <summary>
/// Identifies one finished guide step by its group and its order within that group.
/// GuideCompleteAllArgs carries only the group.
/// </summary>
public class GuideCompleteStepArgs : GameEventSystem.IGameEventArgs
{
    public GuideSystem.GuideGroupID _GuideID;
    public int _GuideOrder;

    public GuideCompleteStepArgs(GuideSystem.GuideGroupID guideID,int guideOrder)
    {
        _GuideID = guideID;
        _GuideOrder = guideOrder;
    }
}

public class GuideCompleteAllArgs : GameEventSystem.IGameEventArgs
{
    public GuideSystem.GuideGroupID _GuideID;

    public GuideCompleteAllArgs(GuideSystem.GuideGroupID guideID)
    {
        _GuideID = guideID;
    }
}

/// <summary>
/// 進入闖關謎題遊戲
/// </summary>
public class OnEnterRiddleGameArgs : GameEventSystem.IGameEventArgs
{
    public string _EnterLevelID;

    public OnEnterRiddleGameArgs(string enterLevelID)
    {
        _EnterLevelID = enterLevelID;
    }
}

/// <summary>
/// Item ＦＲＡＧ完整收集
/// </summary>
public class OnItemFragFullCollectedArgs : GameEventSystem.IGameEventArgs
{
    public string _ItemID;

    public OnItemFragFullCollectedArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

/// <summary>
/// Player操作，開始與Classroom區塊接觸
/// </summary>
public class PlayerHandle_ClassroomStartOverlapArgs : GameEventSystem.IGameEventArgs{}

public class OnEnterExcavateGameArgs : GameEventSystem.IGameEventArgs {}

public class OnAddItemFragArgs : GameEventSystem.IGameEventArgs
{
    public string _ItemID;

    public OnAddItemFragArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

/// <summary>
/// Tells listeners which rate-us button the player chose.
/// </summary>
public class OnChooseRateUsButtonArgs : GameEventSystem.IGameEventArgs
{
    public OnChooseRateUsButtonType _Type;

    public OnChooseRateUsButtonArgs(OnChooseRateUsButtonType type)
    {
        _Type = type;
    }
}

/// <summary>
/// Carries both the old and the new key count, so listeners can compute the change. For example, 5
/// then 3 means two keys were spent.
/// </summary>
public class OnKeyCountChangedArgs : GameEventSystem.IGameEventArgs
{
    public int _PrevCount;
    public int _NowCount;

    public OnKeyCountChangedArgs(int prevCount, int nowCount)
    {
        _PrevCount = prevCount;
        _NowCount = nowCount;
    }
}

/// <summary>
/// 獲得闖關禮物
/// </summary>
public class OnGetRiddleGiftArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// IsClaim distinguishes claiming a level's gift from the other case this event also reports.
    /// </summary>
    public bool IsClaim;
    public string LevelID;

    public OnGetRiddleGiftArgs(bool isClaim, string levelID)
    {
        IsClaim = isClaim;
        LevelID = levelID;
    }
}

/// <summary>
/// 是否為使用鑰匙提示
/// </summary>
public class OnUseKeyForHintArgs : GameEventSystem.IGameEventArgs
{
    /// <summary>
    /// The level and the hint order are both kept as strings.
    /// </summary>
    public string LevelID;
    public string Order;

    public OnUseKeyForHintArgs(string levelID, string order)
    {
        LevelID = levelID;
        Order = order;
    }
}

/// <summary>
/// A non-generic subclass marked Serializable, so Unity can serialize a bool event field and show
/// it in the Inspector.
/// </summary>
[Serializable]
public class UnityEvent_Bool:UnityEvent<bool>{}
