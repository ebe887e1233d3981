/*
 * Exercises the character controller on a booted game: unlocks driven by riddle clears, level and
 * sign days, the queue of new-character pop-ups, star-paid level-ups gated by clear counts, the
 * achievement save round trip and recall dialogue lookups. The helpers reach the controller
 * singleton, read the current hint text, mark a riddle order as cleared and fetch an open pop
 * window. Saved state is read back through LocalDataManager, so the checks prove that changes were
 * persisted and not just held in memory.
 */
using Achieve;
using Character;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests
{
    static CharacterCtrl Ctrl => Singleton<CharacterCtrl>.Instance;
    static string Hint() => UIRoot.Instance._UIHints.GetComponentInChildren<Text>().text;
    /// <summary>
    /// Riddle ids are the order plus 1000, so Clear(3) sets ClearCount on riddle 1003.
    /// </summary>
    static void Clear(int order) => TestEnv.Save._PlayState.PlayRiddleStates.Get(1000 + order).ClearCount = 1;
    static T Pop<T>(PopWindowName name) where T : PopWindowBase => MonoSingleton<PopWindowManager>.Instance.GetWindow<T>(name);

    [Fact]
    public void SupplyUnlocksByLevelAndSignOnceAndPopsEachNewCharacter()
    {
        TestEnv.Boot();
        int unlocks = 0;
        EventCentre.AddListener<OnUnlockCharacterArgs>(GameEventType.OnUnlockCharacter, a => unlocks++);
        TestEnv.Save._PlayState.OwnCharacterState.GetCharacter("1010").Level = 2;
        TestEnv.Save._PlayState.TotalSignDays = 6;
        // With only riddle 1002 cleared and six sign days, nothing is unlocked yet, even though
        // 1010 already carries level 2.
        Clear(2);

        Ctrl.CharacterSupply();
        Assert.Equal(0, unlocks);
        Assert.Equal("1010", Ctrl.CheckLevel("1003").ID);
        Assert.Null(Ctrl.CheckLevel("1004"));
        Assert.Null(Ctrl.CheckLevel("0"));

        Clear(3);
        TestEnv.Save._PlayState.TotalSignDays = 7;
        // The second supply call must add nothing: the count ends at 2 (1010 and 1015), not 4, so
        // characters that are already unlocked are not unlocked again.
        Ctrl.CharacterSupply();
        Ctrl.CharacterSupply();
        Assert.Equal(2, unlocks);
        Assert.Equal("获得新角色 班长", Hint());
        Assert.Null(Ctrl.CheckLevel("1003"));
        Assert.False(Ctrl.UnlockCharacter("1010"));
        var saved = LocalDataManager.Load<PlayState>().OwnCharacterState;
        Assert.True(saved.GetCharacter("1010").IsUnlock && saved.GetCharacter("1015").IsUnlock);
        // Unlocking reset the preset level 2 of 1010 to 0 in the saved state.
        Assert.Equal(0, saved.GetCharacter("1010").Level);

        // Pops are shown one at a time: closing the 1010 window and running a second lets the
        // queued 1015 window reuse the same pop, and a further check with nothing queued leaves it
        // closed.
        Ctrl.CheckUnmakesurePop();
        TestEnv.Run(1);
        var pop = Pop<Pop_NewExStudentUnlock>(PopWindowName.Pop_NewExStudentUnlock);
        Assert.True(pop.IsOpen);
        Assert.Equal("学霸", pop._Name.text);
        Assert.Equal("CharacterHeadIcon_1010", pop._Icon.sprite.name);
        pop.defaultCloseButton.OnPointerClick(null);
        TestEnv.Run(1);
        Assert.True(pop.IsOpen);
        Assert.Equal("班长", pop._Name.text);
        Assert.Equal("CharacterHeadIcon_1015", pop._Icon.sprite.name);
        pop.defaultCloseButton.OnPointerClick(null);
        Ctrl.CheckUnmakesurePop();
        TestEnv.Run(1);
        Assert.False(pop.IsOpen);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void LevelUpPaysStarsNeedsClearsAndOpensWithTheFunction()
    {
        TestEnv.Boot();
        int ups = 0, firsts = 0;
        EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, a => ups++);
        EventCentre.AddListener<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst, a => firsts++);
        var state = TestEnv.Save._PlayState.OwnCharacterState;
        state.GetCharacter("1015").Level = 3;
        // Passing false unlocks 1010 without queuing its pop-up.
        Ctrl.UnlockCharacter("1010", false);
        TestEnv.Save._PlayerData.starPoint = 25;
        var config = Ctrl.FindConfig("1010");

        // Riddle level order 5 (GameConfig) opens the list.
        Ctrl.PopCharacterList();
        // Before riddle order 5 is cleared, the call only shows a hint and opens no window.
        TestEnv.Run(1);
        Assert.Equal("通过第5关后开放特殊学生", Hint());
        Assert.Null(Pop<Pop_ExceptionalStudent>(PopWindowName.Pop_ExceptionalStudent));
        Clear(5);
        Assert.True(Ctrl.IsFuncUnlocked());
        Ctrl.PopCharacterList();
        TestEnv.Run(1);
        Assert.True(Pop<Pop_ExceptionalStudent>(PopWindowName.Pop_ExceptionalStudent).IsOpen);

        // Level 0 to 1 needs no clears and 10 stars.
        float bonus;
        Assert.True(Ctrl.GetCharacterBonus(1010, out bonus, 9) && bonus == 0);
        Assert.True(Ctrl.HasSbLevelCanUp());
        // 25 stars minus the 10 for level 1 leaves 15, read back from the save.
        Assert.True(Ctrl.CharacterLevelUp(config));
        Assert.Equal(15, LocalDataManager.Load<PlayerData>().starPoint);
        Assert.Equal(1, LocalDataManager.Load<PlayState>().OwnCharacterState.GetCharacter("1010").Level);
        Assert.True(Ctrl.GetCharacterBonus(1010, out bonus, 9) && bonus == 1);

        // Level 1 to 2 needs 2 clears and 20 stars.
        Assert.Equal(1, Ctrl.GetLevelUpRemainClearLv(config));
        // Only riddle 5 is cleared so far, so one more clear is missing and nothing can level up.
        Assert.False(Ctrl.HasSbLevelCanUp());
        Assert.False(Ctrl.CharacterLevelUp(config));
        Assert.Equal("通关数不足，暂时不能升级", Hint());
        Clear(1);
        // Clear(1) makes two clears, but 15 stars are short of 20, so the level-up fails with a
        // hint and takes no stars.
        Assert.False(Ctrl.CheckCharacterLevelUpConsume(config));
        Assert.False(Ctrl.CharacterLevelUp(config));
        Assert.Equal("星星不足", Hint());
        Assert.Equal(15, TestEnv.Save._PlayerData.starPoint);
        TestEnv.Save._PlayerData.starPoint = 50;
        Assert.True(Ctrl.CheckCharacterLevelUpConsume(config));
        // 50 - 20 leaves 30 stars, exactly the cost of the last level.
        Assert.True(Ctrl.CharacterLevelUp(config));

        // Level 2 to 3 needs 4 clears and 30 stars; then the level is at its max.
        Assert.False(Ctrl.HasSbLevelCanUp());
        Clear(2);
        Clear(3);
        // Riddles 5, 1, 2 and 3 give the four clears needed.
        Assert.True(Ctrl.HasSbLevelCanUp());
        Assert.False(Ctrl.IsLevelMax("1010"));
        Assert.True(Ctrl.CharacterLevelUp(config));
        Assert.True(Ctrl.IsLevelMax("1010"));
        Assert.False(Ctrl.IsLevelMax("1015"));
        Assert.False(Ctrl.CharacterLevelUp(config));
        Assert.False(Ctrl.HasSbLevelCanUp());
        // 30 - 30 leaves no stars; all three level-ups were counted, but only the first one raised
        // the first-level-up event.
        Assert.Equal(0, TestEnv.Save._PlayerData.starPoint);
        Assert.Equal(3, LocalDataManager.Load<PlayState>().OwnCharacterState.GetCharacter("1010").Level);
        Assert.Equal(3, ups);
        Assert.Equal(1, firsts);

        // An unparsable bonus string makes GetCharacterBonus fail and hand back its third
        // argument, 7, as the bonus.
        Ctrl.FindConfig("1015").LevelData[3].Bonus = "x";
        Assert.False(Ctrl.GetCharacterBonus(1015, out bonus, 7));
        Assert.Equal(7, bonus);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void AchieveStateKeepsNewRecordsAndConfigsRebuildAfterLoad()
    {
        // Reset instead of Boot: the achievement save works from a clean data folder without the
        // rest of the game.
        TestEnv.Reset();
        var state = LocalDataManager.Load<AchieveState>();
        var data = state.GetData("A1");
        // GetData creates a record on its first request, starting at progress "0", and returns
        // that same instance afterwards.
        Assert.Same(data, state.GetData("A1"));
        Assert.Equal("0", data.CurrentProgress);
        data.CurrentProgress = "3";
        data.HasDone = true;
        LocalDataManager.Save(state);

        var loaded = LocalDataManager.Load<AchieveState>();
        Assert.True(loaded.GetData("A1").HasDone);
        Assert.Equal("3", loaded.GetData("A1").CurrentProgress);
        // An id that was never stored still yields a fresh, not-done record after loading.
        Assert.False(loaded.GetData("A2").HasDone);

        // Deserialising fills the _Dic lookup keyed by ID and turns the ConditionType string into
        // the enum.
        var configs = JsonUtility.FromJson<AchieveConfigs>("{\"achieveConfigs\":[{\"ID\":\"7\",\"ConditionType\":\"2\",\"NeedValue\":\"5\"}]}");
        Assert.Equal("5", configs._Dic["7"].NeedValue);
        Assert.Equal((ConditionType)2, configs._Dic["7"]._ConditionType);
    }

    [Fact]
    public void RecallFindsSpeakersHeadIconsAndSides()
    {
        TestEnv.Boot();
        var recall = Singleton<Recall.RecallCtrl>.Instance;
        var lines = Singleton<LocalConfigsCtrl>.Instance._RecallConfigs.Dic["Recall_1"].DiaConfig;

        // Speakers are found by the head icon id of a dialogue line; an unknown id gives null.
        Assert.Equal("老师", recall.FindCharConfig(lines[1].HeadIconID).Name.ToLanguage());
        Assert.Null(recall.FindCharConfig("9"));
        Assert.Equal("RecallHead_1001", recall.GetHeadIcon(lines[0].HeadIconID).name);
        Assert.True(lines[0].IsLeft());
        Assert.False(lines[1].IsLeft());
        // A default dialogue config counts as a left-side line.
        Assert.True(new Recall.DialogueConfig().IsLeft());
        Assert.Empty(TestEnv.Errors);
    }
}
