/// <summary>
/// Listeners are keyed by the member's name, so a name must not change once used.
/// </summary>
public enum GameEventType
{
    PerSecond_NoArgs,
    OnAppPause,

    StartPlayReward,
    PlayRewardSuc,
    RewardClosed_Noargs,
    RewardNotFill,

    SchoolMasterWorkStart,
    SchoolMasterWorkEnd,
    SchoolMasterAddTime,

    OnGetStudent_NoArgs,
    AnswerSupplement_NoArgs,
    OnGetAnswerBonus_NoArgs,

    OnCharacterLevelUp,
    OnCharacterLevelUpFirst,
    OnUnlockCharacter,

    OnMissionProgressUpdate,
    AchieveComplete,
    OnItemFragFullCollected,

    OnTeacherStartPrepare,
    OnPrepareComplete,
    OnPlayerPickUpBulb,

    GuideCompleteStep,
    GuideCompleteAll,
}
