/*
 * Drives the quiz mini-game end to end: the AnswerItem entry on the hang-up view, AnswerGameCtrl's
 * rules for unlocking, daily play limits, cooldown and question count, a full round through the
 * judge buttons, and the rewarded-ad supplement pop-up. The helpers write straight into the live
 * save through TestEnv.Save. They change the student list and broadcast OnGetStudent_NoArgs, and
 * that broadcast is what makes the item redraw. Clicks go through UIButton.OnPointerClick followed
 * by two ticks, so queued pop-ups and views have opened before the asserts. Stamps are in seconds,
 * and the InRange bounds allow for a second boundary.
 */
using System.Linq;
using AnswerGameSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests
{
    static AnswerGameCtrl Ctrl => Singleton<AnswerGameCtrl>.Instance;
    static AnswerGameState State => TestEnv.Save._PlayState.AnswerGameState;
    /// <summary>
    /// Now is a timestamp in seconds. TimeHelp.GetStampDay turns it into the day number that
    /// LastCountDay stores.
    /// </summary>
    static int Now => TimeHelp.NowTimeStampTicks;

    static void Students(int count)
    {
        // Replaces the whole list with count names, "S0" up to "S{count-1}". The broadcast lets
        // listeners recompute unlocking and student thresholds.
        TestEnv.Save._PlayerData.studentTotal = Enumerable.Range(0, count).Select(i => "S" + i).ToList();
        EventCentre.Broadcast(GameEventType.OnGetStudent_NoArgs);
    }

    static AnswerItem HangUpAnswerItem()
    {
        // After boot, the entry item lives under the first game-view panel.
        return UIRoot.Instance.m_GameViewPanels[0].GetComponentInChildren<AnswerItem>();
    }

    static void Click(Component button)
    {
        button.GetComponent<UIButton>().OnPointerClick(null);
        // Two frames let the pop-up queue and the view manager act on the click.
        TestEnv.Tick(2);
    }

    static T Pop<T>(PopWindowName name) where T : PopWindowBase
    {
        return MonoSingleton<PopWindowManager>.Instance.GetWindow<T>(name);
    }

    static string Text(AnswerItem item, string path)
    {
        return item.transform.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void EntryItemShowsItsStateAndRoutesClicksInOrder()
    {
        TestEnv.Boot();
        var item = HangUpAnswerItem();
        TestEnv.Tick();

        // With no students the lock text shows the shortfall of 5, the shipped AnswerNeedStudent.
        Assert.Equal("还需5人解锁", Text(item, "Lock/LockText"));
        Assert.True(item.lockShow.gameObject.activeSelf);
        Assert.False(item.unlockShow.gameObject.activeSelf);
        // TimeLimit reads remaining/limit: no plays used yet of the base limit of 3.
        Assert.Equal("3/3", item.TimeLimit.text);
        Assert.True(item.transform.Find("DifIcon/HasPlays").gameObject.activeSelf);
        Assert.False(item.transform.Find("DifIcon/NoPlays").gameObject.activeSelf);
        Click(item);
        Assert.True(Pop<Pop_AnswerUnlock>(PopWindowName.Pop_AnswerUnlock).IsOpen);
        MonoSingleton<PopWindowManager>.Instance.CloseWindow(PopWindowName.Pop_AnswerUnlock);

        // Unlocked, no plays left, a threshold bonus still to earn: the student pop-up.
        State.TodayPlayTimes = 3;
        // Five students unlock the game. All 3 plays are used, so the text reads 0/3.
        Students(5);
        Assert.False(item.lockShow.gameObject.activeSelf);
        Assert.True(item.unlockShow.gameObject.activeSelf);
        Assert.Equal("0/3", item.TimeLimit.text);
        Assert.True(item.transform.Find("DifIcon/NoPlays").gameObject.activeSelf);
        Assert.False(item.transform.Find("DifIcon/HasPlays").gameObject.activeSelf);
        Click(item);
        Assert.True(Pop<Pop_AnswerSupplementByStudent>(PopWindowName.Pop_AnswerSupplementByStudent).IsOpen);
        MonoSingleton<PopWindowManager>.Instance.CloseWindow(PopWindowName.Pop_AnswerSupplementByStudent);

        // Every threshold reached (limit 5), none left, cooling down: the ad pop-up comes first.
        State.TodayPlayTimes = 5;
        // The cooldown is 300 s, so Now - 175 leaves 125 s to wait.
        State.LastPlayCDTimeStamp = Now - 175;
        // Twenty students reach every threshold, which raises the limit to 5. With all 5 used, the
        // ad pop-up takes priority over the cooldown.
        Students(20);
        Assert.Equal("0/5", item.TimeLimit.text);
        Click(item);
        Assert.True(Pop<Pop_AnswerSupplement>(PopWindowName.Pop_AnswerSupplement).IsOpen);
        MonoSingleton<PopWindowManager>.Instance.CloseWindow(PopWindowName.Pop_AnswerSupplement);

        // Plays left while cooling down: the overlay counts down and a click only gives the message.
        State.TodayPlayTimes = 4;
        Students(20);
        TestEnv.Run(1f);
        Assert.True(item._CD_Node.gameObject.activeSelf);
        // 125 s left, less one second of run time, shows 02:04 or 02:05 depending on where the
        // second boundary falls.
        Assert.Matches(@"^正在收作业\n02:0[45]$", item._CD_Text.text);
        // The fill shows the remaining share of the 300 s cooldown, about 124 or 125 out of 300.
        Assert.InRange(item._CD_Fill.fillAmount, 124f / 300, 125f / 300);
        Click(item);
        Assert.Equal("正在收作业，请稍后再来答题", UIRoot.Instance._UIHints.GetComponentInChildren<Emoji.EmojiMessage>()._Text.text);
        // A click during the cooldown only shows the message and starts no view.
        Assert.Null(Ctrl._View);

        // Cooldown over: the item closes the hang-up view and starts the game.
        State.LastPlayCDTimeStamp = Now - 300;
        TestEnv.Run(1f);
        Assert.False(item._CD_Node.gameObject.activeSelf);
        Click(item);
        Assert.False(item.gameObject.activeInHierarchy);
        Assert.True(Ctrl._View.IsOpen);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void RulesCountLimitPlaysCooldownQuestionsAndBonusTexts()
    {
        TestEnv.Boot();
        var characters = TestEnv.Save._PlayState.OwnCharacterState;
        int today = TimeHelp.GetStampDay(Now);

        Students(4);
        // Four students are one short of the 5 needed.
        Assert.False(Ctrl._GameUnlocked);
        Students(5);
        Assert.True(Ctrl._GameUnlocked);

        // Counters of an earlier day start afresh, and the day is kept.
        State.LastCountDay = today - 1;
        State.TodayPlayTimes = 2;
        State.TodayBonusLimitTimes = 4;
        // The bonus of 4 and the 2 plays from yesterday are dropped, leaving the base limit of 3
        // with 0 used.
        Assert.Equal(3, Ctrl.GetTimesLimitTotal());
        Assert.Equal(0, Ctrl.GetTimesUsed());
        Assert.Equal(today, State.LastCountDay);

        // 3 + 1 bonus + 2 thresholds (20 students) + 1015's 1.5 rounded to 2.
        State.TodayBonusLimitTimes = 1;
        State.TodayPlayTimes = 6;
        Students(20);
        characters.GetCharacter("1015").Level = 2;
        // 3 base + 1 bonus + 2 thresholds for 20 students + 2, which is character 1015 at level 2
        // giving 1.5 rounded up, makes 8.
        Assert.Equal(8, Ctrl.GetTimesLimitTotal());
        Assert.Equal(6, Ctrl.GetTimesUsed());
        Assert.Equal(2, Ctrl.GetAnswerTimesRemain());
        State.TodayPlayTimes = 9;
        // Nine used against a limit of 8 gives 0 remaining, not a negative number.
        Assert.Equal(0, Ctrl.GetAnswerTimesRemain());

        State.LastPlayCDTimeStamp = Now - 100;
        // 300 - 100 = 200 s left, or 199 if a second boundary passes.
        Assert.InRange(Ctrl.GetColdTimeRemain(), 199, 200);
        State.LastPlayCDTimeStamp = Now - 301;
        // 301 s elapsed is past the 300 s cooldown, so the result is clamped to 0.
        Assert.Equal(0, Ctrl.GetColdTimeRemain());

        Assert.Equal(10, Ctrl.GetQuestionLimit());
        characters.GetCharacter("1010").Level = 2;
        // Character 1010 at level 2 raises the base of 10 questions by 2.
        Assert.Equal(12, Ctrl.GetQuestionLimit());

        Assert.Equal("+30秒", AnswerGameCtrl.GetAnswerBonusStr(AnswerBonusType.ClassCommittee, "30"));
        // A LearnPoint value of 12000 is shown in exponent form.
        Assert.Equal("+1.2E4", AnswerGameCtrl.GetAnswerBonusStr(AnswerBonusType.LearnPoint, "12000"));
        Assert.Equal("+1", AnswerGameCtrl.GetAnswerBonusStr(AnswerBonusType.StarPoint, "1"));
        // Type 0 with an empty value gives an empty string.
        Assert.Equal("", AnswerGameCtrl.GetAnswerBonusStr((AnswerBonusType)0, ""));
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void RoundRunsJudgementsCountsThePlayAndCoolsDown()
    {
        TestEnv.Boot();
        // Seeds Unity's generator so the question draw repeats from run to run.
        Random.InitState(6);
        var item = HangUpAnswerItem();
        Students(5);
        Click(item);
        var view = Ctrl._View;
        Assert.True(view.IsOpen);
        // Starting a round saves at once: the play is counted and the cooldown is stamped with the
        // current second.
        var saved = LocalDataManager.Load<PlayState>().AnswerGameState;
        Assert.Equal(1, saved.TodayPlayTimes);
        Assert.InRange(saved.LastPlayCDTimeStamp, Now - 2, Now);

        // Ten correct judgements, through both buttons, end the round with every question complete.
        var page = view._Page;
        var seen = new System.Collections.Generic.List<AnswerData>();
        var said = new System.Collections.Generic.HashSet<bool>();
        for (int order = 1; order <= 10; order++)
        {
            var game = view._Game;
            var config = Ctrl.GetAnswerConfig(order);
            Assert.Equal(order, game.GetOrder());
            // The upper bound is Difficulty_Max - 1, so a question's difficulty must be below that
            // order's Difficulty_Max.
            Assert.InRange(game.GetQuestion().Difficulty, config.Difficulty_Min, config.Difficulty_Max - 1);
            // No question repeats within a round.
            Assert.DoesNotContain(game.GetQuestion(), seen);
            seen.Add(game.GetQuestion());
            Assert.Equal(game.GetQuestion().Question.ToLanguage(), page._Question.text);
            Assert.Equal(game.ShownAnswerForJudgeID.ToLanguage(), page._Answer.text);
            Assert.Equal("+" + config.BasicBonusValue, page._StarBonus.text);
            Assert.Equal(config.BonusType != 0, page._SpNotice.gameObject.activeSelf);
            // The bonus icon child at index BonusType is active, which is child 0 when the order
            // has no special bonus.
            Assert.True(page._SpBonusIcon.transform.GetChild(config.BonusType).gameObject.activeSelf);
            // The sixth order's special bonus is shown as thirty extra seconds.
            if (order == 6) Assert.Equal("+30秒", page._SpBonusValue.text);
            bool right = game.AnswerIsRight;
            said.Add(right);
            Click(right ? view._JudgeRightButton : view._JudgeWrongButton);
            // A second click while the judgement effect plays must not count. Otherwise it would
            // be taken as a wrong judgement and end the round.
            Click(view._JudgeWrongButton); // ignored while the effect plays
            TestEnv.Run(0.3f);
            // After 0.3 s the page has slid more than 500 units to the right after a correct
            // judgement, or to the left after a wrong one.
            Assert.True(page.GetComponent<RectTransform>().anchoredPosition.x * (right ? 1 : -1) > 500);
            // The remaining 0.2 s lets the next question come in before the next pass of the loop.
            TestEnv.Run(0.2f);
        }
        // The seeded draw includes both true and false answers, so both judge buttons were used.
        Assert.Equal(2, said.Count);
        Assert.False(view.IsOpen);
        Assert.Null(Ctrl._View);
        var stats = Ctrl._AnswerStatistics;
        // Statistics are keyed by order 1 to 10, and each records the ID of the question shown at
        // that order.
        Assert.Equal(Enumerable.Range(1, 10), stats.Keys.OrderBy(k => k));
        Assert.All(stats.Values, s => Assert.True(s.IsComplete && s.AnswerChooseRight));
        Assert.Equal(seen.Select(q => q.ID), stats.Values.OrderBy(s => s.Order).Select(s => s.QuestionID));

        // Back on the hang-up view: one play fewer and the cooldown stops a new round.
        Assert.True(item.gameObject.activeInHierarchy);
        // One of the 3 plays is used.
        Assert.Equal("2/3", item.TimeLimit.text);
        Assert.True(item._CD_Node.gameObject.activeSelf);
        // The cooldown was just stamped, so between 04:xx and 05:00 remains.
        Assert.Matches(@"^正在收作业\n0[45]:\d\d$", item._CD_Text.text);
        Click(item);
        // The click during the cooldown opens no view.
        Assert.Null(Ctrl._View);

        // After the cooldown a round ends at the first incorrect judgement.
        State.LastPlayCDTimeStamp = Now - 300;
        TestEnv.Run(1f);
        Click(item);
        view = Ctrl._View;
        bool firstRight = view._Game.AnswerIsRight;
        Ctrl.SetViewPause(true); // a paused view takes no judgement
        Click(view._JudgeRightButton);
        Click(view._JudgeWrongButton);
        TestEnv.Run(0.6f);
        Assert.True(view.IsOpen);
        Assert.Equal(1, view._Game.GetOrder());
        Ctrl.SetViewPause(false);
        Click(firstRight ? view._JudgeRightButton : view._JudgeWrongButton);
        TestEnv.Run(0.6f);
        bool secondRight = view._Game.AnswerIsRight;
        // Judges the second question wrongly on purpose, which ends the round after order 2.
        Click(secondRight ? view._JudgeWrongButton : view._JudgeRightButton);
        TestEnv.Run(0.6f);
        Assert.False(view.IsOpen);
        Assert.Null(Ctrl._View);
        stats = Ctrl._AnswerStatistics;
        Assert.Equal(2, stats.Count);
        Assert.True(stats[1].IsComplete && stats[1].AnswerChooseRight);
        Assert.False(stats[2].IsComplete || stats[2].AnswerChooseRight);
        // The incorrect entry records the answer that was shown for judging.
        Assert.Equal(view._Game.ShownAnswerForJudgeID, stats[2].ShownAnswerID);
        // The second play was counted and saved when this round started.
        Assert.Equal(2, LocalDataManager.Load<PlayState>().AnswerGameState.TodayPlayTimes);
        Assert.Equal("1/3", item.TimeLimit.text);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void SupplementAdAddsATodayPlayAndClosesThePopUp()
    {
        TestEnv.Boot();
        var item = HangUpAnswerItem();
        // With 20 students the limit is 5, so five plays leave none and the click opens the ad
        // pop-up.
        State.TodayPlayTimes = 5;
        Students(20);
        Click(item);
        var pop = Pop<Pop_AnswerSupplement>(PopWindowName.Pop_AnswerSupplement);
        Assert.True(pop.IsOpen);
        int supplements = 0;
        EventCentre.AddListener(GameEventType.AnswerSupplement_NoArgs, () => supplements++);

        Click(pop._AdButton);
        TestEnv.Run(0.5f);
        Assert.Equal(1, supplements);
        Assert.False(pop.IsOpen);
        // The ad adds one bonus play to today's saved state, so the text becomes 1 remaining of a
        // limit of 6.
        Assert.Equal(1, LocalDataManager.Load<PlayState>().AnswerGameState.TodayBonusLimitTimes);
        Assert.Equal("1/6", item.TimeLimit.text);
        Assert.True(item.transform.Find("DifIcon/HasPlays").gameObject.activeSelf);
        Assert.Empty(TestEnv.Errors);
    }
}
