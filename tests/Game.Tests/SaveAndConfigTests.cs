/*
 * Covers persistence and shipped configuration. LocalDataManager round-trips PlayState and
 * GameSettings, and a load after a reset gives the default values. A second boot with keepSave
 * reads what the first run saved on quit. LocalConfigsCtrl and the language lookup read the
 * shipped data, and a key with no translation falls back to itself.
 */
using UnityEngine;
using Xunit;

public class SaveAndConfigTests
{
    [Fact]
    public void SaveObjectsRoundTripAndAMissingFileGivesTheResetOne()
    {
        TestEnv.Reset();
        var state = LocalDataManager.Load<PlayState>();
        // After Reset there is no save file, so Load returns the default state with no clears and
        // locked characters.
        Assert.Equal(0, state.PlayRiddleStates.TotalClearCount());
        Assert.False(state.OwnCharacterState.GetCharacter("1010").IsUnlock);

        state.OwnCharacterState.GetCharacter("1010").Level = 2;
        state.PlayRiddleStates.Get(1003).ClearCount = 2;
        state.PlayRiddleStates.Get(1004).ClearCount = 1;
        state.AnswerGameState.TodayPlayTimes = 4;
        state.SchoolMasterState.TotalCountDown = 90;
        LocalDataManager.Save(state);
        var loaded = LocalDataManager.Load<PlayState>();

        Assert.Equal(2, loaded.OwnCharacterState.GetCharacter("1010").Level);
        // The clear counts are summed across riddles: 2 + 1 = 3.
        Assert.Equal(3, loaded.PlayRiddleStates.TotalClearCount());
        Assert.Equal(4, loaded.AnswerGameState.TodayPlayTimes);
        Assert.Equal(90, loaded.SchoolMasterState.TotalCountDown);

        var settings = LocalDataManager.Load<GameSettings>();
        // With no stored value, GetBool returns the default given, true.
        Assert.True(settings.GetBool(GameSettingType.ToggleAudio, true));
        settings.SetBool(GameSettingType.ToggleAudio, false);
        // A fresh Load sees false, so SetBool saved the change immediately.
        Assert.False(LocalDataManager.Load<GameSettings>().GetBool(GameSettingType.ToggleAudio, true));
    }

    [Fact]
    public void ASecondRunReadsTheSaveOfTheFirst()
    {
        TestEnv.Boot();
        TestEnv.Save._PlayerData.starPoint = 42;
        TestEnv.Save._PlayState.PlayRiddleStates.Get(1001).ClearCount = 1;
        // Quitting writes the save that the keepSave boot then reads.
        EngineLoop.ApplicationQuit();

        TestEnv.Boot(keepSave: true);

#pragma warning disable CS0618
        Assert.Equal(42, GameDataManager.Instance._PlayerData.starPoint);
        Assert.Same(TestEnv.Save._GameSettings, GameDataManager.Instance._GameSettings);
#pragma warning restore CS0618
        // With riddle 1001 cleared once, the last unlocked level is the next one, 1002.
        Assert.Equal(1002, Singleton<GameView.RiddleCtrl>.Instance.GetLastUnlockLevelID());
    }

    [Fact]
    public void ShippedConfigsLoadAndKeysTranslateOrFallBack()
    {
        TestEnv.Reset();
        Singleton<LocalConfigsCtrl>.Instance.Load();
        var configs = Singleton<LocalConfigsCtrl>.Instance;

        Assert.Equal(5, configs._GameConfig.AnswerNeedStudent);
        Assert.Equal(3, configs._AnswerDataBase.Datas.Count);
        Assert.Equal(Character.CharacterUnlockType.Sign, configs._CharacterConfigs.CharacterDic["1015"]._UnlockType);
        Assert.Equal("RecallHead_1001", configs._RecallCharacterConfigs._Dic["1001"].ResName);
        Assert.Equal(2, configs._RecallConfigs.Dic["Recall_1"].DiaConfig.Count);

        Assert.Equal("星星不足", "Msg_CharacterLevelUp_Star_NotEnough".ToLanguage());
        Assert.Equal("学霸", LanguageManager.Instance.GetText("Character_1010_Name", MultiLanguageType.Chinese));
        // A key with no translation comes back unchanged.
        Assert.Equal("没有这个键", "没有这个键".ToLanguage());
    }
}
