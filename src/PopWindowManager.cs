/*
 * Queues pop-up windows and shows one at a time. OpenWindow instantiates a window once per name,
 * from a cached or synchronously loaded prefab, and appends it with an optional callback to
 * _ProcessedWindows. Update, while no entry is being handled, takes the first queued entry, opens
 * it and runs its callback; OnPopClosed frees the slot for the next one. The pop mask follows
 * whether an entry is being handled. Init must run first, since it fetches the mask that Update
 * uses every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class PopWindowManager : MonoSingleton<PopWindowManager>
{
    /// <summary>
    /// Keyed by asset name and filled both by Init's asynchronous loads and by OpenWindow's
    /// synchronous fallback, so each access is locked.
    /// </summary>
    private Dictionary<string, GameObject> m_PopWindowPrefabDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Only ever added to, so each window is instantiated once and reused on later opens.
    /// </summary>
    private Dictionary<PopWindowName, PopWindowBase> m_WindowDic = new Dictionary<PopWindowName, PopWindowBase>();




    /// <summary>
    /// 当前正在大厅界面显示的弹窗
    /// </summary>
    public static ProcessPopArgs<PopWindowBase> _HandlingProcessWindow { get; private set; }

    /// <summary>
    ///     当前是否存在弹窗展示进程
    /// </summary>
    public bool _HasPopOpenning
    {
        get { return _HandlingProcessWindow != null; }
    }

    /// <summary>
    ///     缓存已创建进程的弹窗
    ///     用于伴随需求
    /// </summary>
    private LinkedList<ProcessPopArgs<PopWindowBase>> _ProcessedWindows = new LinkedList<ProcessPopArgs<PopWindowBase>>();


    public void Init()
    {
        // A second asset with the same name is skipped, so the first one loaded is kept.
        LoadFinishCallBack resopnse = asset =>
        {
            lock (m_PopWindowPrefabDic)
            {
                if (m_PopWindowPrefabDic.ContainsKey(asset.name))
                {
                    //已存在相同名预制体，跳过
                    return;
                }
                m_PopWindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };
    // Starts one asynchronous load per GameViewName name; OpenWindow loads synchronously any
    // prefab it needs that has not arrived yet.
    foreach (string name in Enum.GetNames(typeof(GameViewName)))
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, name, resopnse));
        }

        // _PopMaskVisible starts false to match the hidden mask, so ToggleMaskVisible's change
        // check reflects the mask's real state.
        _PopMask = UIRoot.Instance.m_popMask;
        _PopMaskVisible = false;
        _PopMask.alpha = 1f;
        _PopMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// 加载窗口
    /// 若窗口不存在则从字典中寻找是否存在预制体
    /// 预制体不存在则调用AssetBundleManager读取预制体
    /// 预制体存在则直接创建
    /// 创建后放入字典
    /// 根据当前窗口是否正在打开判断是否进入打开流程
    /// </summary>
    /// <param name="Name">Name.</param>
    public T OpenWindow<T>(PopWindowName Name) where T : PopWindowBase
    {
        // The window is only queued here and is opened by Update on a later frame, so the returned
        // instance may not be open yet; the result is null if the instance is not a T.
        OpenWindow<T>(Name, null);
        PopWindowBase pop;

        if (!m_WindowDic.TryGetValue(Name, out pop))
        {
            return null;
        }
        return pop as T;
    }

    /// <param name="Name">Name.</param>
    /// <param name="excuteOnOpen">打开窗口后需要执行的回调</param>
    public void OpenWindow<T>(PopWindowName Name, ExcuteOnPopCreate<PopWindowBase> excuteOnOpen) where T : PopWindowBase
    {
        PopWindowBase instance;

        if (!m_WindowDic.TryGetValue(Name, out instance))
        {
            //判断是否加载UI
            GameObject popPrefab;

            lock (m_PopWindowPrefabDic)
            {
                if (!m_PopWindowPrefabDic.TryGetValue(Name.ToString(), out popPrefab))
                {
                    popPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_PopWindowPrefabDic.Add(Name.ToString(), popPrefab);
                }
            }
            //创建后恢复预制体原先的激活状态
            bool isActive = popPrefab.activeSelf;
            // Cloning an inactive prefab gives an inactive clone, so the window's Awake and
            // OnEnable do not run at creation; the prefab's own flag is put back right after.
            popPrefab.gameObject.SetActive(false);
            instance = GameObject.Instantiate<GameObject>(popPrefab).GetComponent<PopWindowBase>();
            popPrefab.gameObject.SetActive(isActive);
            instance.transform.SetParent(UIRoot.Instance.m_PopWindowPanels[(int)instance.m_Depth], false);

            m_WindowDic.Add(Name, instance);
            instance.Init(Name);
        }

        OnPopCreate<T>(instance, excuteOnOpen);
    }

    /// <summary>
    /// 移除窗口打开进程，可选择同时关闭当前窗口
    /// </summary>
    /// <param name="Name">名称.</param>
    /// <param name="closeCurrent">是否需要关闭当前窗口</param>
    public void RemoveProcess(PopWindowName Name, bool closeCurrent = true)
    {
        if (closeCurrent)
        {
            CloseWindow(Name);
        }
        // Rebuilds the queue from every entry whose window name differs, keeping their order; the
        // entry already being handled is not in this list and stays untouched.
        LinkedList<ProcessPopArgs<PopWindowBase>> removedWindows = new LinkedList<ProcessPopArgs<PopWindowBase>>();
        foreach (var process in _ProcessedWindows)
        {
            if (!process._Pop.m_PopWindowName.Equals(Name))
            {
                removedWindows.AddLast(process);
            }
        }
        _ProcessedWindows = removedWindows;
    }
    /// <summary>
    /// 清除已添加队列的窗口打开进程
    /// </summary>
    /// <param name="closeCurrent">是否需要关闭当前窗口</param>
    public void ClearProcess(bool closeCurrent = true)
    {
        if (closeCurrent && _HandlingProcessWindow != null)
        {
            CloseWindow(_HandlingProcessWindow._Pop.m_PopWindowName);
        }
        _ProcessedWindows.Clear();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="Name">Name.</param>
    public void CloseWindow(PopWindowName Name)
    {
        PopWindowBase instance;

        if (!m_WindowDic.TryGetValue(Name, out instance))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }

        instance.Close();
    }

    /// <summary>
    /// 获取窗口
    /// </summary>
    /// <returns>窗口对象.</returns>
    /// <param name="Name">Name.</param>
    public T GetWindow<T>(PopWindowName Name) where T : PopWindowBase
    {
        PopWindowBase instance;

        if (!m_WindowDic.TryGetValue(Name, out instance))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
            return null;
        }

        return instance as T;
    }

    /// <summary>
    ///     窗口创建后
    ///     将窗口信息加入待打开队列
    ///     若窗口属于单例窗口且队列中已存在相同窗口与回调，则跳过
    /// </summary>
    private void OnPopCreate<T>(PopWindowBase popInstance,
            ExcuteOnPopCreate<PopWindowBase> handle) where T : PopWindowBase
    {
        //唯一存在
        if (popInstance.isSinglePop && _ProcessedWindows.FirstOrDefault(x => x._Pop == popInstance && x._Handle == handle) != null)
        {
            return;
        }
        // A single pop is not queued twice with the same instance and an equal callback; two null
        // callbacks count as equal, so repeated OpenWindow(Name) calls before it opens queue it
        // once. Other windows get one entry per call and are opened that many times.
        _ProcessedWindows.AddLast(new ProcessPopArgs<PopWindowBase>(popInstance, handle));
    }

    /// <summary>
    /// 当窗口关闭后、设置状态为无窗口显示、mask关闭
    /// </summary>
    /// <param name="popInstance">弹窗实例.</param>
    public void OnPopClosed(PopWindowBase popInstance)
    {
        // Only the handled window frees the slot; closing any other window leaves the queue
        // waiting.
        if (_HandlingProcessWindow == null)
        {
            return;
        }
        if (_HandlingProcessWindow._Pop == popInstance)
        {
            _HandlingProcessWindow = null;
        }
    }

    #region 弹窗mask相关
    private CanvasGroup _PopMask;
    private bool _PopMaskVisible;
    private void UpdateMaskVisible()
    {
        ToggleMaskVisible(_HandlingProcessWindow != null);
    }

    private void ToggleMaskVisible(bool visible)
    {
        if (this._PopMaskVisible != visible)
        {
            this._PopMaskVisible = visible;
            this._PopMask.blocksRaycasts = visible;
            this._PopMask.gameObject.SetActive(visible);
        }
    }
    #endregion

    private void Update()
    {
        if (_HandlingProcessWindow == null)
        {
            // Example: OpenWindow A then B in one frame queues [A, B]; this Update opens A and
            // leaves [B]; B opens on the first Update after OnPopClosed(A).
            if (_ProcessedWindows != null && _ProcessedWindows.Count > 0)
            {
                _HandlingProcessWindow = _ProcessedWindows.First();
                _ProcessedWindows.Remove(_HandlingProcessWindow);
                _HandlingProcessWindow._Pop.Open();

                // Checked again because Open may close the window at once, and OnPopClosed would
                // then have cleared the handled entry.
                if (_HandlingProcessWindow != null && _HandlingProcessWindow._Handle != null)
                {
                    _HandlingProcessWindow._Handle(_HandlingProcessWindow._Pop);
                }
            }
        }
        UpdateMaskVisible();
    }
}
