using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVVANOR;
using AnswerGameSystem;
using SchoolMaster;

/// <summary>
/// Scene root of the game: boots configs, save, bundles, UI and managers in order, then ticks
/// PerSecond_NoArgs and saves when the app leaves.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    /// <summary>
    /// False for a modified install; only the SDK's integrity check may set it.
    /// </summary>
    public static bool IsAppReliable { get; private set; }

    bool _Started;
    float _SecondTimer;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(Boot());
    }

    IEnumerator Boot()
    {
        IsAppReliable = !Tools.IsBreak_Android(new List<string> { "com.example.game.gg10" }, "FF2EA829E5A1A8760CC6EAA192AE2A608279F263");

        Singleton<LocalConfigsCtrl>.Instance.Load();
        Singleton<LocalDataCtrl>.Instance.Load();
        GameDataManager.Init();
        // Asks for no prefab, and UIRoot's Update needs it from the first frame.
        UIRoot.Instance.Init();

        // Prefabs are asked for by the managers below, so every bundle is loaded first.
        AssetBundleManager.Instance.Init();
        foreach (string bundle in Enum.GetNames(typeof(AssetBundleNames)))
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync(bundle);
        }
        yield return new WaitWhile(() => AssetBundleManager.Instance.IsLoadAseetBundle);

        SoundManager.Instance.Init();
        MonoSingleton<PopWindowManager>.Instance.Init();
        WindowManager.Instance.Init();
        Singleton<UrlManager>.Instance.Init();
        Singleton<RedPoint.RedPointManager>.Instance.Init();
        Singleton<AdPlayManager>.Instance.Init();

        Singleton<AnswerGameCtrl>.Instance.Init();
        Singleton<Character.CharacterCtrl>.Instance.Init();
        Singleton<Recall.RecallCtrl>.Instance.Init();
        Singleton<SchoolMasterCtrl>.Instance.Init();

        Singleton<AnswerGameCtrl>.Instance.GameStart();
        Singleton<Character.CharacterCtrl>.Instance.GameStart();
        Singleton<Recall.RecallCtrl>.Instance.GameStart();
        Singleton<SchoolMasterCtrl>.Instance.GameStart();
        MonoSingleton<GameViewManager>.Instance.OpenWindow<GameViewBase>(GameViewName.GameView_HangUp);

        // The time away has been read by the controllers' OnGameStart.
        Singleton<LocalDataCtrl>.Instance._PlayerData.LeaveGameTimeStamp = 0;
        _Started = true;
    }

    void Update()
    {
        if (!_Started)
            return;

        _SecondTimer += Time.unscaledDeltaTime;
        while (_SecondTimer >= 1f)
        {
            _SecondTimer -= 1f;
            EventCentre.Broadcast(GameEventType.PerSecond_NoArgs);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!_Started)
            return;

        var playerData = Singleton<LocalDataCtrl>.Instance._PlayerData;
        if (pause)
        {
            playerData.LeaveGameTimeStamp = TimeHelp.NowTimeStampTicks;
            Singleton<LocalDataCtrl>.Instance.SaveAll();
        }
        EventCentre.Broadcast(GameEventType.OnAppPause, new OnAppPauseArgs() { isPause = pause });
        if (!pause)
        {
            playerData.LeaveGameTimeStamp = 0;
        }
    }

    void OnApplicationQuit()
    {
        if (!_Started)
            return;

        Singleton<LocalDataCtrl>.Instance._PlayerData.LeaveGameTimeStamp = TimeHelp.NowTimeStampTicks;
        Singleton<LocalDataCtrl>.Instance.SaveAll();
    }
}
