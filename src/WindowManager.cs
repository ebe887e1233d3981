/*
 * Creates, caches and opens WindowBase windows by WindowName. Init starts an asynchronous prefab
 * load per enum name. On first use, GetWindow instantiates a window from the cached prefab, or
 * loads the prefab synchronously if it has not arrived, then parents the window under the UIRoot
 * panel for its depth and registers it. Opening can first clear PopWindowManager's process, and
 * the last opened window is remembered for CloseWindow().
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Created on first access as a component on GameManager's object, so GameManager
                // must exist by then.
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// 已打开过的窗体集合
    /// </summary>
    Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        LoadFinishCallBack callBack = asset =>
        {
            lock (m_WindowPrefabDic)
            {
                // A synchronous load in GetWindow may already have stored this name, and adding it
                // again would throw.
                if (m_WindowPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_WindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };
        //窗口预设加载
        string[] names = System.Enum.GetNames(typeof(WindowName));
        for (int i = 0; i < names.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs,
            names[i], callBack));
        }
    }

    #region 获取窗口
    //通过[物体名]获取[窗口]
    WindowBase GetWindow(WindowName Name)
    {
        WindowBase window;

        // 如果不存在，则创建该窗口并保存
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            GameObject prefab = null;
            lock (m_WindowPrefabDic)
            {
                // The key is the enum name, matching asset.name in the Init callback, so a prefab
                // must be named exactly like its WindowName member to be found in the cache.
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out prefab))
                {
                    prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs,
                                Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), prefab);
                }
            }
            GameObject asset = Instantiate(prefab);
            //设置窗体所属画布
            window = asset.GetComponent<WindowBase>();
            // The window's own m_Depth, cast to int, indexes m_WindowPanels to pick its parent
            // panel.
            window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)window.m_Depth], false);

            // 保存到Dictionary
            m_WindowDic.Add(Name, window);
            // Registered before Init, so a window is created only once per name for the manager's
            // lifetime.
            window.Init(Name);
        }

        return window;
    }
    //通过[物体名]获取[窗口] (模板方式)
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        // 如果不存在，则为空
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name);
            return null;
        }
        // Returns null for a window never created; the cast throws if the stored window is not a
        // T.
        return (T)window;
    }
    #endregion
    #region 打开窗口
    /// <summary>
    /// 打开指定窗体
    /// </summary>
    /// <param name="Name">窗体名称</param>
    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        return OpenWindow<T>(Name, true);
    }
    public T OpenWindow<T>(WindowName Name, bool clearPopProcess) where T : WindowBase
    {
        if (clearPopProcess)
        {
            MonoSingleton<PopWindowManager>.Instance.ClearProcess(true);
        }
        WindowBase window = GetWindow(Name);
        window.Open();
        // Recorded even when the window was already open, so CloseWindow() targets whichever
        // window was opened most recently.
        m_lastOpenWindow = window;
        return (T)window;
    }
    #endregion
    #region 关闭窗口
    WindowBase m_lastOpenWindow;
    /// <summary>
    /// 关闭最后打开的窗口
    /// </summary>
    public void CloseWindow()
    {
        m_lastOpenWindow?.Close();
    }
    /// <summary>
    /// 传入[物体名]来选择性关闭窗口
    /// </summary>
    /// <param name="Name"></param>
    public void CloseWindow(WindowName Name)
    {
        WindowBase window;
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name);
            return;
        }
        window.Close();
    }
    #endregion
}
