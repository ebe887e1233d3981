/*
 * Exercises the UI layer. The asset-bundle manager is checked with a hot-updated prefabs bundle
 * written to AssetBundleCommon.LOCAL. PopWindowManager's queue is checked with its mask, open and
 * close effects, removal and clearing, and WindowManager and GameViewManager are checked for
 * reusing created windows. UIRoot's screen adaptation, texts, transitions, shakes, tips, mouse
 * helpers and hint queue follow, and the last test covers sound control. Bundles here are JSON
 * files with an "assets" array, which BootWithTestPrefabs merges before building the scene so that
 * prefabs such as "0", "1" and "99" exist. Most tests end by asserting that TestEnv.Errors is
 * empty.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// A pop-up that refuses to open: prefab "99" of Data/prefabs.
public class ClosedPop : PopWindowBase
{
    public override bool CanOpen() { return false; }
}

public class ScreenTests
{
    const PopWindowName More = PopWindowName.Pop_MoreGame, UnReliable = PopWindowName.Pop_UnReliable;
    static PopWindowManager Pops => MonoSingleton<PopWindowManager>.Instance;

    // Boots with a hot-updated prefabs bundle in Data/: the shipped one plus those of test Data/prefabs.
    static void BootWithTestPrefabs(int frames = 3)
    {
        TestEnv.Reset();
        // Loads the shipped streaming-assets bundle and appends each asset of the test bundle, so
        // shipped prefabs stay available.
        var bundle = JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "AssetBundles", "Android", "prefabs")));
        foreach (var asset in JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "prefabs")))["assets"])
            ((JArray)bundle["assets"]).Add(asset);
        Directory.CreateDirectory(AssetBundleCommon.LOCAL);
        File.WriteAllText(Path.Combine(AssetBundleCommon.LOCAL, "prefabs"), bundle.ToString());
        // The merged file must be written before the scene is built, which is when the bundles are
        // read.
        Program.BuildScene();
        TestEnv.Tick(frames);
    }

    /// <summary>
    /// Texts of every hint currently shown, in child order.
    /// </summary>
    static string[] Hints() => UIRoot.Instance._UIHints.GetComponentsInChildren<Emoji.EmojiMessage>().Select(m => m._Text.text).ToArray();

    [Fact]
    public void PersistentBundleWinsAndAssetsLoadSyncAndAsync()
    {
        // Only one frame, so the bundle load is still in flight.
        BootWithTestPrefabs(1);
        var bundles = AssetBundleManager.Instance;
        var request = bundles.LoadAssetBundleAsync("prefabs");
        Assert.True(bundles.IsLoadAseetBundle);
        // A second request while loading returns the same request rather than starting another.
        Assert.Same(request, bundles.LoadAssetBundleAsync("prefabs"));
        TestEnv.Tick(2);
        Assert.False(bundles.IsLoadAseetBundle);
        // Once the bundle is loaded, a new request gives null.
        Assert.Null(bundles.LoadAssetBundleAsync("prefabs"));   // loaded already

        Assert.NotNull(bundles.LoadAsset<GameObject>(AssetBundleNames.prefabs, "0").GetComponent<WindowBase>());
        UnityEngine.Object loaded = null;
        var operation = bundles.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, "Pop_MoreGame", asset => loaded = asset);
        bundles.StartCoroutine(operation);
        TestEnv.Tick(2);
        // The async load hands the same prefab to its callback and to GetAsset.
        Assert.Same(operation.GetAsset<GameObject>().GetComponent<Pop_MoreGame>().gameObject, loaded);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void PopUpsOpenOneAtATimeWithEffectMaskAndCallback()
    {
        TestEnv.Boot();
        var mask = UIRoot.Instance.m_popMask.gameObject;
        var more = Pops.OpenWindow<Pop_MoreGame>(More);
        EventCentre.Broadcast(GameEventType.OnUnlockCharacter, new OnUnlockCharacterArgs { characterID = "1010" });
        Singleton<Character.CharacterCtrl>.Instance.CheckUnmakesurePop();
        var unlock = Pops.GetWindow<Character.Pop_NewExStudentUnlock>(PopWindowName.Pop_NewExStudentUnlock);
        // Opening only queues the pop: until the queue runs, neither the pop nor the mask is
        // visible.
        Assert.False(more.gameObject.activeSelf || mask.activeSelf);
        // The pop is parented under the first pop panel as soon as it is opened.
        Assert.Same(UIRoot.Instance.m_PopWindowPanels[0], more.transform.parent);

        TestEnv.Tick(2);
        // One pop at a time: the unlock pop waits behind the first one.
        Assert.True(more.gameObject.activeSelf && mask.activeSelf && !unlock.gameObject.activeSelf);
        Assert.True(more.transform.localScale.x > 1f);   // SlightExpand pulse
        TestEnv.Run(0.3f);
        // The pulse settles back to a scale of 1 within 0.3 s.
        Assert.Equal(1f, more.transform.localScale.x, 3);

        more.defaultCloseButton.OnPointerClick(new PointerEventData(EventSystem.current));
        TestEnv.Tick(2);
        // Closing the first pop lets the queued one open, and the mask stays up.
        Assert.True(!more.gameObject.activeSelf && unlock.gameObject.activeSelf && mask.activeSelf);
        Assert.Equal("学霸", unlock._Name.text);

        Pops.CloseWindow(PopWindowName.Pop_NewExStudentUnlock);
        TestEnv.Tick(2);
        Assert.False(unlock.gameObject.activeSelf || mask.activeSelf);
        foreach (PopWindowName name in Enum.GetValues(typeof(PopWindowName)))
            Assert.NotNull(Pops.OpenWindow<PopWindowBase>(name));
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void PopUpQueueRemoveClearCanOpenAndCloseOnce()
    {
        BootWithTestPrefabs();
        int closes = 0, opened = 0;
        var more = Pops.OpenWindow<Pop_MoreGame>(More);
        more.onCloseDoOnce.AddListener(() => closes++);
        Pops.OpenWindow<Pop_MoreGame>(More, null);            // same single pop: queued once
        Pops.OpenWindow<ClosedPop>((PopWindowName)99, pop => opened++);
        var unreliable = Pops.OpenWindow<Pop_UnReliable>(UnReliable);
        TestEnv.Tick();
        Pops.CloseWindow(More);
        // Closing twice fires onCloseDoOnce only once.
        Pops.CloseWindow(More);
        TestEnv.Tick(3);
        // Pop_MoreGame closed once; "99" closed at once without its callback; Pop_UnReliable opened.
        Assert.Equal((1, 0), (closes, opened));
        Assert.False(more.gameObject.activeSelf || Pops.GetWindow<ClosedPop>((PopWindowName)99).gameObject.activeSelf);
        Assert.True(unreliable.IsOpen);

        Pops.OpenWindow<Pop_MoreGame>(More);
        Pops.OpenWindow<Pop_UnReliable>(UnReliable);
        // RemoveProcess drops the queued pop before it opens.
        Pops.RemoveProcess(UnReliable);
        TestEnv.Tick(3);
        Assert.True(more.IsOpen && !unreliable.IsOpen);

        Pops.OpenWindow<Pop_UnReliable>(UnReliable);
        // ClearProcess closes the open pop and empties the queue, and the mask goes off too.
        Pops.ClearProcess();
        TestEnv.Tick(3);
        Assert.False(more.IsOpen || unreliable.IsOpen || UIRoot.Instance.m_popMask.gameObject.activeSelf);
        Assert.Equal(1, closes);   // onCloseDoOnce
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void PopEffectsScaleAndTop2CenterRunInAndOut()
    {
        TestEnv.Reset();
        foreach (var type in new[] { PopWindowBaseEffect.PopEffectType.Scale, PopWindowBaseEffect.PopEffectType.Top2Center })
        {
            var rect = new GameObject("Pop").AddComponent<RectTransform>();
            var effect = new PopWindowBaseEffect { _popEffectType = type };
            effect.CreateEffect(rect);
            effect.Open();
            TestEnv.Tick(3);
            // Three frames in, each effect is part way through: a scale between 0 and 1, or a y
            // between 0 and 640.
            Assert.True(rect.localScale.x is > 0f and < 1f || rect.anchoredPosition.y is > 0f and < 640f);
            TestEnv.Run(0.5f);
            Assert.Equal((Vector3.one, Vector2.zero), (rect.localScale, rect.anchoredPosition));
            bool closed = false;
            effect.Close(() => closed = true);
            TestEnv.Run(0.6f);
            bool scale = type == PopWindowBaseEffect.PopEffectType.Scale;
            // Closing ends the Scale effect at scale 0. Top2Center keeps a scale of 1 and ends at
            // y 640.
            Assert.Equal((true, scale ? 0f : 1f, scale ? 0f : 640f), (closed, rect.localScale.x, rect.anchoredPosition.y));
        }
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void WindowsAreCreatedOnceReusedAndClosed()
    {
        BootWithTestPrefabs();
        var windows = WindowManager.Instance;
        Pops.OpenWindow<Pop_MoreGame>(More);
        var first = windows.OpenWindow<WindowBase>((WindowName)0);
        TestEnv.Tick(2);
        Assert.True(first.IsOpen && first.gameObject.activeSelf);
        Assert.Same(UIRoot.Instance.m_WindowPanels[0], first.transform.parent);
        // Opening a window clears the pop-up queue.
        Assert.False(Pops.GetWindow<Pop_MoreGame>(More).IsOpen);   // the pop queue is cleared

        windows.CloseWindow((WindowName)0);
        Assert.False(first.IsOpen || first.gameObject.activeSelf);
        Assert.Same(first, windows.OpenWindow<WindowBase>((WindowName)0));
        // Reopening returns the same instance and counts a second open.
        Assert.Equal(2, first.OpenTimes);
        var second = windows.OpenWindow<WindowBase>((WindowName)1);
        Assert.Same(second, windows.GetWindow<WindowBase>((WindowName)1));
        // With no argument, the most recently opened window is closed, and the first one stays
        // open.
        windows.CloseWindow();
        Assert.True(first.IsOpen && !second.IsOpen && !second.gameObject.activeSelf);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void GameViewsOpenUnderTheirPanelAndClose()
    {
        TestEnv.Boot();
        var views = MonoSingleton<GameViewManager>.Instance;
        var hangUp = views.OpenWindow<GameViewBase>(GameViewName.GameView_HangUp);
        // Starting the game opens the answer view under the same panel while the hang-up view
        // stays active.
        Singleton<AnswerGameSystem.AnswerGameCtrl>.Instance.StartGame();
        TestEnv.Tick();
        var answer = UIRoot.Instance.m_GameViewPanels[0].GetComponentInChildren<AnswerGameSystem.GameView_Answer>();
        Assert.True(hangUp.gameObject.activeSelf && answer.gameObject.activeSelf);
        Assert.Same(UIRoot.Instance.m_GameViewPanels[0], hangUp.transform.parent);

        views.CloseWindow(GameViewName.GameView_HangUp);
        Assert.False(hangUp.IsOpen || hangUp.gameObject.activeSelf);
        // Reopening returns the closed instance.
        Assert.Same(hangUp, views.OpenWindow<GameViewBase>(GameViewName.GameView_HangUp));
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void UIRootAdaptsShowsTextsTransitionsShakesAndTips()
    {
        void BootOn(int width, int height)
        {
            TestEnv.Reset();
            Screen.width = width;
            // The screen size is set before BuildScene so that UIRoot adapts to it.
            Screen.height = height;
            Program.BuildScene();
            TestEnv.Tick(3);
        }
        BootOn(1024, 768);
        // A 4:3 screen matches width (0) and counts as a pad.
        Assert.Equal((0f, true), (UIRoot.Instance.GetComponent<CanvasScaler>().matchWidthOrHeight, UIRoot.IsPad));
        BootOn(2436, 1125);
        var root = UIRoot.Instance;
        // A wide 2436x1125 screen matches height (1) and does not count as a pad.
        Assert.Equal((1f, false), (root.GetComponent<CanvasScaler>().matchWidthOrHeight, UIRoot.IsPad));
        Screen.width = 1136; Screen.height = 640;

        root.ShowCenterFocusTxt("Go");
        TestEnv.Run(0.4f);
        // After 0.4 s the centre text is fully opaque.
        Assert.Equal(("Go", 1f), (root.m_CenterFocusText.text, root.m_CenterFocusText.color.a));

        root.ShowMessageCenter("Character_1010_Name");
        // ShowMessageCenter translates its key, and each single message replaces the one before.
        Assert.Equal(new[] { "学霸" }, Hints());
        root.ShowMessage_Student("5");
        Assert.Equal(new[] { "[Student] +5" }, Hints());
        root.NoAdFill();
        Assert.Equal(new[] { "没有获取到视频，请检查您的网络后重试。" }, Hints());

        float alpha = -1;
        root.ShowTransition(() => alpha = root.m_transManager._transitionTweenNode.GetComponent<Image>().color.a);
        TestEnv.Run(1.1f);
        // The callback runs while the cover is fully black, before it fades back.
        Assert.Equal(1f, alpha);   // the callback runs on black, then it fades back

        var region = root.m_RegionResolutionTran;
        root.DoShake();
        TestEnv.Tick(4);
        Assert.NotEqual(Vector2.zero, region.anchoredPosition);
        TestEnv.Run(0.5f);
        // A single shake settles back to the origin within 0.5 s.
        Assert.Equal(Vector2.zero, region.anchoredPosition);
        root.DoShakeLoop();
        TestEnv.Run(1.1f);
        Assert.NotEqual(Vector2.zero, region.anchoredPosition);
        root.StopShake();
        TestEnv.Tick(5);
        // StopShake returns the region to the origin within a few frames.
        Assert.Equal(Vector2.zero, region.anchoredPosition);

        root.ShowHandTipClick(new Vector2(10, 20), 1f);
        Assert.True(root.m_HandTip.gameObject.activeSelf);
        TestEnv.Run(1.1f);
        // The hand tip hides after its 1 s duration.
        Assert.False(root.m_HandTip.gameObject.activeSelf);

        Input.mousePosition = new Vector3(100, 100, 0);
        root.MouseEffectDown();
        for (int i = 1; i <= 3; i++) { Input.mousePosition = new Vector3(100 + 10 * i, 100, 0); TestEnv.Tick(); }
        Assert.True(root.m_MouseEffect.gameObject.activeSelf);
        root.MouseEffectUp();
        Assert.False(root.m_MouseEffect.gameObject.activeSelf);

        var target = new GameObject("Target").AddComponent<Image>();
        target.transform.position = new Vector3(300, 0, 0);
        Input.mousePosition = new Vector3(310, 10, 0);
        // The image under the mouse position is the first raycast hit.
        Assert.Same(target.gameObject, root.MousePointCheck_UGUI()[0].gameObject);
        root.SetPosOnMouse(target.transform);
        Assert.Equal(new Vector3(310, 10, 0), target.transform.position);
        root.transform.position = new Vector3(568, 320, 0);
        // InvertPos subtracts the root position: (668 - 568, 370 - 320) = (100, 50).
        Assert.Equal(new Vector2(100, 50), UIRoot.InvertPos(new Vector2(668, 370)));
        Input.mousePosition = Vector3.zero;

        var riddles = TestEnv.Save._PlayState.PlayRiddleStates;
        riddles.Get(1013).ClearCount = 1;
        // Clearing riddle 1013 alone is not enough.
        Assert.False(root.PopUnReliable());
        riddles.Get(1014).ClearCount = 1;
        // Once 1014 is also cleared, PopUnReliable queues the pop and returns true.
        Assert.True(root.PopUnReliable());
        TestEnv.Tick();
        Assert.True(Pops.GetWindow<Pop_UnReliable>(UnReliable).gameObject.activeSelf);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void HintsReplaceTheSingleMessageAndQueueTimedOnes()
    {
        TestEnv.Boot();
        var hints = UIRoot.Instance._UIHints;
        hints.ShowText("a");
        hints.ShowText("b");
        // ShowText keeps one message and replaces it.
        Assert.Equal(new[] { "b" }, Hints());

        hints.ShowTextQ("1");
        hints.ShowTextQ("2");
        TestEnv.Tick();
        // The first queued text appears on the next frame.
        Assert.Equal(new[] { "b", "1" }, Hints());
        TestEnv.Run(0.9f);
        Assert.Equal(new[] { "b", "1" }, Hints());
        TestEnv.Run(0.2f);
        // The second queued text appears about a second after the first.
        Assert.Equal(new[] { "b", "1", "2" }, Hints());
        TestEnv.Run(1f);
        // The first queued text leaves about two seconds after it appeared, and the second stays.
        Assert.Equal(new[] { "b", "2" }, Hints());
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void CrossFadeGoesToBlackAndBackBlockingInputOnlyWhileFading()
    {
        TestEnv.Boot();
        var fade = UIRoot.Instance.m_transManager._transitionTweenNode.GetComponent<Image>();
        Assert.False(fade.raycastTarget);
        float alpha = -1;
        UIRoot.Instance.ShowTransition_In(() => alpha = fade.color.a);
        TestEnv.Tick(3);
        // Input is blocked only while the fade is part way through.
        Assert.True(fade.raycastTarget && fade.color.a is > 0f and < 1f);
        TestEnv.Run(0.5f);
        // The fade-in ends at full black and stops blocking input.
        Assert.Equal((1f, false), (alpha, fade.raycastTarget));
        UIRoot.Instance.ShowTransition_Out(() => alpha = fade.color.a);
        TestEnv.Tick();
        Assert.True(fade.raycastTarget);
        TestEnv.Run(0.5f);
        // The fade-out ends fully transparent and unblocks input.
        Assert.Equal((0f, false), (alpha, fade.raycastTarget));
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void ClickSoundMusicControlsSavedToggleAndAdPause()
    {
        TestEnv.Boot();
        var sources = GameManager.Instance.GetComponents<AudioSource>();
        // The first AudioSource plays music, the second plays effects.
        AudioSource music = sources[0], effects = sources[1];
        var more = Pops.OpenWindow<Pop_MoreGame>(More);
        TestEnv.Tick();
        more.defaultCloseButton.OnPointerDown(new PointerEventData(EventSystem.current));
        // A pointer down on a button plays the click effect.
        Assert.Equal("click", effects.lastOneShot.name);

        SoundManager.Instance.PlayBGM(SoundName.click);
        Assert.True(music.isPlaying);
        SoundManager.Instance.PauseBGM(true);
        Assert.False(music.isPlaying);
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PauseBGM(false);
        // After StopBGM, unpausing does not restart the music; RestartBGM does.
        Assert.False(music.isPlaying);
        SoundManager.Instance.RestartBGM();
        Assert.True(music.isPlaying);

        Singleton<AdPlayManager>.Instance.PlayReward(() => { }, new PlayRewardArgs { _EventValueID_Format = "Ad_AnswerSupplement" });
        // A rewarded ad pauses the music, and it resumes once the ad completes a few frames later.
        Assert.False(music.isPlaying);
        TestEnv.Tick(5);
        Assert.True(music.isPlaying);
        EventCentre.Broadcast(GameEventType.StartPlayReward, new PlayRewardArgs());
        Assert.False(music.isPlaying);
        // Closing a reward resumes the music that the StartPlayReward event paused.
        EVVANOR.AdManager.OnRewardClose();
        Assert.True(music.isPlaying);

        SoundManager.IsOpenSound = false;
        // Turning sound off stops the music and saves ToggleAudio as false.
        Assert.False(music.isPlaying || LocalDataManager.Load<GameSettings>().GetBool(GameSettingType.ToggleAudio, true));
        SoundManager.IsOpenSound = true;
        Assert.True(music.isPlaying);
        Assert.Empty(TestEnv.Errors);
    }
}
