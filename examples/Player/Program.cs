// The host's part of a scene: builds the boot objects a scene would hold, runs frames for the
// seconds given on the command line (default 5) in real time, then quits. The log is printed as it goes.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the scene without an editor: it builds the boot objects, steps the engine in fixed 1/30 s
/// frames with a real-time sleep after each, then calls the quit step.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each tick advances the engine by about 33.3 ms, and the sleep after it truncates to 33 ms.
    /// </summary>
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        // Invariant culture keeps "2.5" readable whatever the machine's locale, and a non-number
        // throws FormatException before anything is built.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        Debug.Log("Data folder: " + Application.persistentDataPath);

        BuildScene();
        // With the default 5 s, the float sum reaches 5 after about 150 ticks, and rounding in the
        // sum can add or drop one.
        for (float time = 0; time < seconds; time += FrameTime)
        {
            EngineLoop.Tick(FrameTime);
            Thread.Sleep((int)(FrameTime * 1000));
        }
        EngineLoop.ApplicationQuit();
        return 0;
    }

    /// <summary>
    /// Objects start inactive so their fields are wired before Awake, as scene loading does.
    /// </summary>
    public static void BuildScene()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Main Camera").AddComponent<Camera>();

        var gameManager = new GameObject("GameManager");
        // The object is inactive before AddComponent, so GameManager's Awake, which sets Instance,
        // waits for the activation at the end of BuildScene.
        gameManager.SetActive(false);
        gameManager.AddComponent<GameManager>();

        var uiRoot = new GameObject("UIRoot");
        uiRoot.SetActive(false);
        uiRoot.AddComponent<Canvas>();
        uiRoot.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1136, 640);
        var root = uiRoot.AddComponent<UIRoot>();
        root.m_RegionResolutionTran = Child(uiRoot.transform, "Region");
        // GameViewManager parents each view under m_GameViewPanels[depth], so with a single panel
        // only depth-0 views have a place.
        root.m_GameViewPanels = new[] { Child(root.m_RegionResolutionTran, "GameViewPanel") };
        root.m_WindowPanels = new[] { Child(root.m_RegionResolutionTran, "WindowPanel") };
        root.m_PopWindowPanels = new[] { Child(root.m_RegionResolutionTran, "PopWindowPanel") };
        root.m_popMask = Child(root.m_RegionResolutionTran, "PopMask").gameObject.AddComponent<CanvasGroup>();
        root.m_TopText = Child(uiRoot.transform, "TopText").gameObject.AddComponent<Text>();
        root.m_CenterFocusText = Child(uiRoot.transform, "CenterFocusText").gameObject.AddComponent<Text>();
        root.m_HandTip = Child(uiRoot.transform, "HandTip");
        root.m_HandTip.gameObject.AddComponent<Animator>();
        root.m_HandTip.gameObject.SetActive(false);
        root.m_MouseEffect = Child(uiRoot.transform, "MouseEffect");
        Child(root.m_MouseEffect, "Trail").gameObject.AddComponent<TrailRenderer>();
        root.m_MouseEffect.gameObject.SetActive(false);

        var hints = Child(uiRoot.transform, "UIHints").gameObject.AddComponent<UIHints>();
        // The path resolves to StreamingAssets/<bundles folder>/<platform>/prefabs, and the
        // message prefab is loaded synchronously; LoadFromFile gives null for a missing file, so
        // the LoadAsset call would then throw.
        string prefabs = Path.Combine(Application.streamingAssetsPath, AssetBundleManager.AssetBundlesFodlerName,
            AssetBundleCommon.GetPlatformName(), AssetBundleNames.prefabs.ToString());
        hints._MessagePrefab = AssetBundle.LoadFromFile(prefabs).LoadAsset<GameObject>("UIHintsMessage");
        root._UIHints = hints;

        root.m_transManager = Child(uiRoot.transform, "TransitionManager").gameObject.AddComponent<TransitionManager>();
        root.m_transManager._transitionTweenNode = Child(root.m_transManager.transform, "TransitionImage");
        var fade = root.m_transManager._transitionTweenNode.gameObject.AddComponent<Image>();
        // The fade image is clear and not a raycast target, so it neither hides the UI nor blocks
        // clicks until a transition changes it.
        fade.color = Color.clear;
        fade.raycastTarget = false;

        // Both objects are activated last, once every field is wired, and GameManager goes first
        // so its Awake runs before UIRoot's.
        gameManager.SetActive(true);
        uiRoot.SetActive(true);
    }

    static RectTransform Child(Transform parent, string name)
    {
        var child = new GameObject(name).AddComponent<RectTransform>();
        // Passing false for worldPositionStays keeps the child's local defaults, which places it
        // at the parent's origin.
        child.SetParent(parent, false);
        return child;
    }
}
