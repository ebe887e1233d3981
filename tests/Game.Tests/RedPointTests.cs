/*
 * Checks the red-point notice system. Game events for character unlocks, mission progress,
 * achievements and fragment collection add entries to the saved RedPointData, and three kinds of
 * receiver show dots from them. The simple receiver shows a dot for one type and message until its
 * button is clicked. The meet receiver marks its own type and message as seen when it is disabled.
 * The pass receiver stays lit while any of its listed types has an unseen entry. Each receiver is
 * created inactive and has its fields set before SetActive(true).
 */
using DailyMission;
using RedPoint;
using UnityEngine;
using Xunit;

public class RedPointTests
{
    static RedPointManager Manager => Singleton<RedPointManager>.Instance;
    static bool Checked(RedPointType type, string message) => Manager.IfChecked(new RedPointDataCheck(type, message));

    static T Inactive<T>(string name) where T : Component
    {
        // Deactivated before AddComponent, so the receiver's fields can be set before it becomes
        // active.
        var go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void GameEventsAddSavedDotsThatReceiversShowUntilSeen()
    {
        TestEnv.Boot();
        var simpleDot = new GameObject("SimpleDot").transform;
        var simple = Inactive<RedPointReceiverSimple>("Simple");
        simple._NoticeType = RedPointType.NewCharacter;
        simple._Notice = simpleDot;
        simple.SetMessage("1010");
        simple._Button = new GameObject("Button").AddComponent<UIButton>();
        simple.gameObject.SetActive(true);
        var meetDot = new GameObject("MeetDot").transform;
        meetDot.gameObject.SetActive(false);
        var meet = Inactive<RedPointReceiverMeet>("Meet");
        meet._NoticeType = RedPointType.MissionComplete;
        meet._NeedMessage = "M1";
        meet._Notice = meetDot;
        meet.gameObject.SetActive(true);
        var pass = Inactive<RedPointReceiverPass>("Pass");
        pass._RedPoint = new GameObject("PassDot").transform;
        pass._NoticeConditions = new[]
        {
            new RedPointReceiverPassInfo { _Pass = pass, _NoticeType = RedPointType.MissionComplete },
            new RedPointReceiverPassInfo { _Pass = pass, _NoticeType = RedPointType.AchieveBonus },
        };
        pass.gameObject.SetActive(true);
        // Before any event, all three dots are hidden.
        Assert.False(simpleDot.gameObject.activeSelf || meetDot.gameObject.activeSelf || pass._RedPoint.gameObject.activeSelf);

        // A new character: the dot shows until its button is clicked.
        Singleton<Character.CharacterCtrl>.Instance.UnlockCharacter("1010", false);
        Assert.True(simpleDot.gameObject.activeSelf && simple.IsOn);
        Assert.False(Checked(RedPointType.NewCharacter, ""));
        // Character 1015 was never unlocked, so it has no entry and counts as checked.
        Assert.True(Checked(RedPointType.NewCharacter, "1015"));
        Assert.False(LocalDataManager.Load<RedPointData>().Find(new RedPointDataCheck(RedPointType.NewCharacter, "1010"))._HasCheck);
        simple._Button.OnPointerClick(null);
        Assert.False(simpleDot.gameObject.activeSelf);
        Assert.True(Checked(RedPointType.NewCharacter, ""));
        Assert.True(LocalDataManager.Load<RedPointData>().Find(new RedPointDataCheck(RedPointType.NewCharacter, "1010"))._HasCheck);

        // A mission dot once its progress reaches the target and its bonus is not yet claimed.
        var config = new DailyMissionConfig { ID = "M1", NeedValue = 3 };
        var progress = new MissionProgress { Progress = 2 };
        EventCentre.Broadcast(GameEventType.OnMissionProgressUpdate, new OnMissionProgressUpdateArgs(new BaseDailyMissionInfo(config, progress)));
        // Progress 2 of 3 adds no mission entry, so nothing of that type is unseen.
        Assert.True(Checked(RedPointType.MissionComplete, ""));
        var claimed = new BaseDailyMissionInfo(new DailyMissionConfig { ID = "M2", NeedValue = 1 }, new MissionProgress { Progress = 1, IsComplete = true });
        EventCentre.Broadcast(GameEventType.OnMissionProgressUpdate, new OnMissionProgressUpdateArgs(claimed));
        // A mission that is complete with its bonus already taken adds no entry either.
        Assert.False(pass._RedPoint.gameObject.activeSelf);
        progress.Progress = 3;
        EventCentre.Broadcast(GameEventType.OnMissionProgressUpdate, new OnMissionProgressUpdateArgs(new BaseDailyMissionInfo(config, progress)));
        // Progress 3 reaches NeedValue and adds an unseen M1 entry, which lights both the meet dot
        // and the pass dot.
        Assert.True(meetDot.gameObject.activeSelf && pass._RedPoint.gameObject.activeSelf);

        EventCentre.Broadcast(GameEventType.AchieveComplete, new AchieveCompleteArgs(new Achieve.BaseAchieve(new Achieve.AchieveConfig { ID = "A1" })));
        EventCentre.Broadcast(GameEventType.OnItemFragFullCollected, new OnItemFragFullCollectedArgs("F1"));
        Assert.False(Checked(RedPointType.AchieveBonus, "A1"));
        // Both events add unseen entries, for A1 and F1.
        Assert.False(Checked(RedPointType.RecallItemFragFullCollect, "F1"));

        // Leaving a meeting marks its dot seen; the pass stays on while the achievement is unseen.
        meet.gameObject.SetActive(false);
        // Disabling the meet receiver marks M1 seen.
        Assert.True(Checked(RedPointType.MissionComplete, "M1"));
        // The pass stays lit because A1, also in its list, is still unseen.
        Assert.True(pass._RedPoint.gameObject.activeSelf);
        meet.gameObject.SetActive(true);
        // Re-enabled, the meet receiver shows no dot for an entry already seen.
        Assert.False(meetDot.gameObject.activeSelf);
        meet.gameObject.SetActive(false);
        meet._NoticeType = RedPointType.AchieveBonus;
        meet._NeedMessage = "A1";
        meet.gameObject.SetActive(true);
        meet.gameObject.SetActive(false);
        // Pointing the meet receiver at A1, then enabling and disabling it, marks A1 seen. No
        // listed type of the pass is unseen now, so it goes dark; F1's type is not in its list.
        Assert.False(pass._RedPoint.gameObject.activeSelf);

        var saved = LocalDataManager.Load<RedPointData>();
        Assert.True(saved.Find(new RedPointDataCheck(RedPointType.AchieveBonus, "A1"))._HasCheck);
        // F1 was never shown by any receiver, so it stays unseen in the save.
        Assert.False(saved.Find(new RedPointDataCheck(RedPointType.RecallItemFragFullCollect, "F1"))._HasCheck);
        Assert.Empty(TestEnv.Errors);
    }
}
