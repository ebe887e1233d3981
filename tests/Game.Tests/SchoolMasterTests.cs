/*
 * Tests the school-master helper. SchoolMasterCtrl runs a work countdown that loses the time the
 * player was away, fires the start and end events once each, and while running advances teachers'
 * level-up and prepare timers by one each second. SchoolMasterButton and Pop_OpenSchoolMaster add
 * time through a rewarded ad until a limit is reached. SchoolMasterAnim patrols between anchors,
 * plays an acting state now and then, and runs off to the exit when the work ends.
 */
using System.Collections.Generic;
using SchoolMaster;
using Teacher;
using UnityEngine;
using Xunit;

public class SchoolMasterTests
{
    static SchoolMasterCtrl Ctrl => Singleton<SchoolMasterCtrl>.Instance;

    static void Click(Component button)
    {
        button.GetComponent<UIButton>().OnPointerClick(null);
        // Three frames let the pop-up queue open the window after the click.
        TestEnv.Tick(3);
    }

    [Fact]
    public void CountdownTicksTakesTimeAwayFiresEventsOnceAndHelpsTeachers()
    {
        TestEnv.Reset();
        var save = new PlayState();
        save.OnReset();
        save.SchoolMasterState.TotalCountDown = 500;
        save.TeacherStates.Add(new TeacherState { InstanceID = "a", TeacherID = "1001" });
        save.TeacherStates.Add(new TeacherState { InstanceID = "b", _PrepareInfos = { new PrepareInfo { CurPrepareReleaseTime = 5 } } });
        LocalDataManager.Save(save);
        // The saved leave stamp is 100 s in the past, so the keepSave boot takes that time off the
        // saved 500.
        int left = TimeHelp.NowTimeStampTicks - 100;
        LocalDataManager.Save(new PlayerData { LeaveGameTimeStamp = left });
        TestEnv.Boot(keepSave: true);

        // 500 minus the seconds since the stamp, which is at most 400.
        Assert.InRange(Ctrl.GetCountDown(), 500 - (TimeHelp.NowTimeStampTicks - left), 400);
        var events = new List<string>();
        EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, a => events.Add("start"));
        EventCentre.AddListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, a => events.Add("end"));
        // The recorded string is teacher ID plus the flag, so "1001False" means teacher a started
        // preparing with _PlayerActiveWork false.
        EventCentre.AddListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare, a => events.Add(a._TeacherID + a._PlayerActiveWork));
        // Set to exactly 400 so the count after two ticked seconds is exact.
        Ctrl._State.TotalCountDown = 400;

        // 2.05 s covers two one-second steps: 400 becomes 398, and the work start fires once.
        TestEnv.Run(2.05f);
        Assert.Equal(398, Ctrl.GetCountDown());
        Assert.Equal(new[] { "start", "1001False" }, events);
        var a = Singleton<TeacherCharacterCtrl>.Instance.FindState("a");
        Assert.Equal(2, a.ReleaseLevelUpTime);
        Assert.Equal(2, a.HandingPrepareInfos.CurPrepareReleaseTime);
        // Teacher b's prepare time went from 5 to 7, one per second.
        Assert.Equal(7, Singleton<TeacherCharacterCtrl>.Instance.FindState("b").HandingPrepareInfos.CurPrepareReleaseTime);

        // The resume takes the time away (here: all of it).
        EngineLoop.ApplicationPause(true);
        // Moving the leave stamp 1000 s earlier makes the resume take away more than the 398 s
        // left, so the count is clamped to 0.
        TestEnv.Save._PlayerData.LeaveGameTimeStamp -= 1000;
        EngineLoop.ApplicationPause(false);
        Assert.Equal(0, Ctrl.GetCountDown());
        TestEnv.Run(2.05f);
        // The end event fires once on the next step.
        Assert.Equal(new[] { "start", "1001False", "end" }, events);
        // Once the work has ended, teacher a's timer stays at 2.
        Assert.Equal(2, a.ReleaseLevelUpTime);

        // Adding time starts the work at once; an add that reaches the limit is refused.
        Ctrl.AddWorkdTime(600);
        // 600 + 3000 reaches the limit, so this add is refused and leaves 600.
        Ctrl.AddWorkdTime(3000);
        Assert.Equal(600, Ctrl.GetCountDown());
        // Adding time from 0 restarts the work at once, which fires a second start.
        Assert.Equal(new[] { "start", "1001False", "end", "start" }, events);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void ButtonShowsCountdownAndItsPopUpAddsTimeByRewardedAdUpToTheLimit()
    {
        TestEnv.Boot();
        var button = UIRoot.Instance.m_GameViewPanels[0].GetComponentInChildren<SchoolMasterButton>();
        Click(button);
        var pop = MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_OpenSchoolMaster>(PopWindowName.Pop_OpenSchoolMaster);
        Assert.True(pop.IsOpen);
        int ads = EVVANOR.AdManager.Instance.RewardShownCount;
        Click(pop._AdButton);
        // The ad's reward adds 600 s, shown as 10:00.
        Assert.Equal(600, Ctrl.GetCountDown());
        Assert.True(button._ShownIsOn.gameObject.activeSelf);
        Assert.Equal("10:00", button._CountDown.text);
        TestEnv.Run(1f);
        Assert.Equal("09:59", button._CountDown.text);

        // 3000 + 600 reaches the limit: the message, no ad.
        Ctrl._State.TotalCountDown = 3000;
        Click(pop._AdButton);
        // Only one ad was shown over both clicks, so the refused add showed none.
        Assert.Equal(ads + 1, EVVANOR.AdManager.Instance.RewardShownCount);
        Assert.Equal(3000, Ctrl.GetCountDown());
        Assert.Equal("校长的工作时间已经满了", UIRoot.Instance._UIHints.GetComponentInChildren<Emoji.EmojiMessage>()._Text.text);

        Ctrl._State.TotalCountDown = 1;
        TestEnv.Run(1f);
        // When the count runs out, the on indicator is hidden and the text reads 00:00.
        Assert.False(button._ShownIsOn.gameObject.activeSelf);
        Assert.Equal("00:00", button._CountDown.text);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void MasterPatrolsBetweenAnchorsActsNowAndThenAndRunsAwayOnWorkEnd()
    {
        TestEnv.Boot();
        var root = new GameObject("SchoolMaster");
        // Built inactive so the anchors and animator are in place before the component wakes.
        root.SetActive(false);
        var anim = root.AddComponent<SchoolMasterAnim>();
        Transform Child(string name, float x)
        {
            var t = new GameObject(name).transform;
            t.SetParent(root.transform, false);
            t.position = new Vector3(x, 0, 0);
            return t;
        }
        anim._MainMoveAnchor = Child("Anchor", 0);
        anim._LeftAnchor = Child("Left", -4);
        anim._RightAnchor = Child("Right", 4);
        anim._ExitAnchor = Child("Exit", 10);
        anim._Animator = Child("Body", 0).gameObject.AddComponent<Animator>();
        root.SetActive(true);
        TestEnv.Tick();
        // The body stays hidden until the work starts.
        Assert.False(anim._Animator.gameObject.activeSelf);

        Ctrl.AddWorkdTime(600);
        // Adding work time shows the body at once.
        Assert.True(anim._Animator.gameObject.activeSelf);
        // 9 s: to the left end, acting on the way after 3-4 s (standing still), then back right.
        var seen = new List<string>();
        float minX = 4, lastX = 4;
        for (int i = 0; i < 270; i++)
        {
            TestEnv.Tick();
            string state = anim._Animator.currentStateName;
            float x = anim._MainMoveAnchor.position.x;
            // While the Acting state continues, the anchor's x does not change: the master stands
            // still.
            if (state == "Acting" && seen[seen.Count - 1] == state)
                Assert.Equal(lastX, x);
            if (seen.Count == 0 || seen[seen.Count - 1] != state)
                seen.Add(state);
            minX = Mathf.Min(minX, x);
            lastX = x;
        }
        Assert.Equal(new[] { "Idle", "Walking_Left" }, seen.GetRange(0, 2));
        Assert.Contains("Acting", seen);
        Assert.Contains("Walking_Right", seen);
        // The walk reaches the left anchor at -4 and goes no further.
        Assert.InRange(minX, -4.01f, -3.9f);

        Ctrl._State.TotalCountDown = 1;
        // One remaining second runs out, so the work ends and the master switches to RunAway.
        TestEnv.Run(1.05f);
        Assert.Equal("RunAway", anim._Animator.currentStateName);
        TestEnv.Run(2.1f);
        Assert.Equal(10f, anim._MainMoveAnchor.position.x, 3);
        // After reaching the exit anchor at x = 10 the body is hidden.
        Assert.False(anim._Animator.gameObject.activeSelf);
        TestEnv.Run(5f);
        // With no work running, the state stays RunAway.
        Assert.Equal("RunAway", anim._Animator.currentStateName);

        // Once destroyed it no longer answers the work events.
        Object.Destroy(root);
        TestEnv.Tick();
        Ctrl.AddWorkdTime(600);
        // The destroyed object no longer reacts, so adding work time does not bring it back.
        Assert.Equal("RunAway", anim._Animator.currentStateName);
        Assert.Empty(TestEnv.Errors);
    }
}
