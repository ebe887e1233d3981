/*
 * Boots the whole game in the test environment, runs it for just over two seconds and then quits.
 * It checks that startup logged no errors, that the per-second event fired twice, that the hang-up
 * view is the open first game view, and that quitting wrote the player save with a leave time.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void PlayerBootsTicksEverySecondAndSavesOnQuit()
    {
        TestEnv.Boot();
        int seconds = 0;
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, () => seconds++);

        // Just over two seconds, so exactly two PerSecond ticks are expected.
        TestEnv.Run(2.05f);
        EngineLoop.ApplicationQuit();

        Assert.Empty(TestEnv.Errors);
        Assert.Equal(2, seconds);
        Assert.NotNull(UIRoot.Instance.m_Canvas);
        var hangUp = UIRoot.Instance.m_GameViewPanels[0].GetComponentInChildren<GameViewBase>();
        Assert.Equal(GameViewName.GameView_HangUp, hangUp.m_WindowName);
        Assert.True(hangUp.IsOpen && hangUp.gameObject.activeInHierarchy);
        // The shipped GameConfig: 3 plays a day before any bonus.
        Assert.Equal(3, Singleton<AnswerGameSystem.AnswerGameCtrl>.Instance.GetTimesLimitTotal());
        Assert.True(File.Exists(Path.Combine(TestEnv.DataPath, "Local", "PlayerData.json")));
        Assert.NotEqual(0, LocalDataManager.Load<PlayerData>().LeaveGameTimeStamp);
    }
}
