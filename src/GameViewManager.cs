/*
 * Keeps one instance of each game view. The first open loads its prefab from the prefabs bundle,
 * parents it under the panel for its depth and caches it, and later opens and closes reuse that
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates each game view once from its prefab, under the game-view panel of its depth, and reuses it.
/// </summary>
public class GameViewManager : MonoSingleton<GameViewManager>
{
    Dictionary<GameViewName, GameViewBase> m_ViewDic = new Dictionary<GameViewName, GameViewBase>();

    GameViewBase GetView(GameViewName Name)
    {
        GameViewBase view;
        if (!m_ViewDic.TryGetValue(Name, out view))
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
            view = Instantiate(prefab).GetComponent<GameViewBase>();
            // m_Depth cast to int indexes m_GameViewPanels, so a depth beyond the array throws.
            view.transform.SetParent(UIRoot.Instance.m_GameViewPanels[(int)view.m_Depth], false);
            m_ViewDic.Add(Name, view);
            view.Init(Name);
        }
        return view;
    }

    public T OpenWindow<T>(GameViewName Name) where T : GameViewBase
    {
        GameViewBase view = GetView(Name);
        view.Open();
        // The cast throws if the cached view is not a T.
        return (T)view;
    }

    public void CloseWindow(GameViewName Name)
    {
        GameViewBase view;
        if (!m_ViewDic.TryGetValue(Name, out view))
        {
            // Closing a view that was never opened only logs a warning.
            Debug.LogWarning("不存在可关闭窗口：" + Name);
            return;
        }
        view.Close();
    }
}
