using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh process would: an empty scene, no listeners, no singletons, an empty
/// save folder under a temporary PERSISTENT_DATA_PATH.
/// </summary>
public static class TestEnv
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "GameTests_" + Guid.NewGuid().ToString("N"));
    public const float Frame = 1f / 30f;

    /// <summary>Errors and exceptions logged since the last Reset.</summary>
    public static readonly List<string> Errors = new List<string>();
    /// <summary>Every message logged since the last Reset.</summary>
    public static readonly List<string> Log = new List<string>();

    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        AppDomain.CurrentDomain.ProcessExit += (sender, args) => Directory.Delete(DataPath, true);
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            Log.Add(message);
            if (type == LogType.Error || type == LogType.Exception)
                Errors.Add(message + "\n" + stackTrace);
        };
    }

    /// <param name="keepSave">keep the save folder, as a second run of the game would</param>
    public static void Reset(bool keepSave = false)
    {
        EngineLoop.Reset();
        Input.ResetInputAxes();
        Input.mousePosition = Vector3.zero;
        Screen.width = 1136;
        Screen.height = 640;
        Time.timeScale = 1f;
        Errors.Clear();
        Log.Clear();
        Application.OpenedUrls.Clear();
        if (Directory.Exists(DataPath) && !keepSave)
            Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);

        var statics = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        ((System.Collections.IDictionary)typeof(GameEventSystem.GameEventCentre).GetField("_EventsDic", statics).GetValue(null)).Clear();
        typeof(PopWindowManager).GetProperty("_HandlingProcessWindow", statics).SetValue(null, null);
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>) && b.GetGenericArguments()[0] == type)
                    b.GetField("_Instance", statics).SetValue(null, null);
            }
        }
        AdPlayManager.IsExpressFeedFree = false;
        UIRoot.IsPad = false;

        // The SDK stand-in's process-wide state.
        typeof(EVVANOR.AdManager).GetField("instance", statics).SetValue(null, null);
        typeof(EVVANOR.IAPManager).GetField("instance", statics).SetValue(null, null);
        typeof(EVVANOR.Tools).GetField("notificationOpen", statics).SetValue(null, false);
        typeof(EVVANOR.GDTAdsMgr).GetField("m_Ad", statics).SetValue(null, null);
        EVVANOR.AdManager.OnRewardClose = null;
        EVVANOR.EVVANOR.ChannelName = "TapTap";
    }

    /// <summary>
    /// Boots the game as examples/Player does and runs frames until the boot is over.
    /// </summary>
    public static void Boot(bool keepSave = false)
    {
        Reset(keepSave);
        Program.BuildScene();
        Tick(3);
    }

    public static void Tick(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            EngineLoop.Tick(Frame);
    }

    public static void Run(float seconds)
    {
        Tick((int)Math.Ceiling(seconds / Frame));
    }

    public static LocalDataCtrl Save => Singleton<LocalDataCtrl>.Instance;
}
