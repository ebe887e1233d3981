/*
 * Base class for scene behaviours that share a game-wide pause switch. Every instance adds itself
 * to a static registry in Awake and removes itself in OnDestroy. SetPauseAll walks that registry,
 * setting IsPaused and calling each subclass's OnPauseToggle hook. A helper also collects every
 * descendant Transform of a given parent.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GameBase: MonoBehaviour
{
    /// <summary>
    /// 所有GameBase的單例
    /// </summary>
    private static List<GameBase> allGameBaseInstance = new List<GameBase>();

    public bool IsPaused{get; private set;}
    protected abstract void OnAwake();

    protected void Awake()
    {
        // The subclass's OnAwake runs before the object is registered, so a pause broadcast during
        // OnAwake does not reach it yet.
        OnAwake();
        allGameBaseInstance.Add(this);
    }

    protected void OnDestroy()
    {
        OnGameObjectDestroy();
        // Unregistering here keeps SetPauseAll from calling into destroyed objects.
        allGameBaseInstance.Remove(this);
    }

    protected virtual void OnGameObjectDestroy()
    {
    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {

    }

    /// <summary>
    /// 設定暫停
    /// </summary>
    public void SetPause(bool pause)
    {
        IsPaused = pause;
        OnPauseToggle(pause);
    }

    public static void SetPauseAll(bool pause)
    {
        // The count is read once at the start, so instances registered or removed by an
        // OnPauseToggle during the loop are not accounted for.
        for(int i = 0,count = allGameBaseInstance.Count;i < count;i++)
        {
            allGameBaseInstance[i].SetPause(pause);
        }
    }
    
    protected virtual void OnPauseToggle(bool pause)
    {
        
    }

    /// <summary>
    /// 強制搜尋GameObject底下所有子孫transform
    /// </summary>
    protected void ForceGetAllChild(Transform serachParent, ref List<Transform> arr)
    {
        // A null list is replaced with a new one. Because arr is passed by ref, the caller
        // receives that list.
        if(null == arr)
        {
            arr = new List<Transform>();
        }
        
        //访问子集
        List<Transform> currentChild = new List<Transform>();
        Transform currentChildTransform = null;
        // Records all direct children first and only then descends, so for a parent with children
        // A and B, where A has child A1, the result is A, B, A1.
        for (int i = 0, count = serachParent.childCount; i < count;i++)
        {
            currentChildTransform = serachParent.GetChild(i);
            currentChild.Add(currentChildTransform);
            arr.Add(currentChildTransform);
        }
        
        //遍歷子級叫他們遍歷
        {
            // Each recursive call appends to the same list, which ends up holding every descendant
            // but not the parent itself.
            int allChildCount = currentChild.Count;
            for(int i = 0; i < allChildCount; i++)
            {
                this.ForceGetAllChild(currentChild[i], ref arr);
            }
        }
    }
}
