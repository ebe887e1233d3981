/*
 * Provides one lazily found or created instance of a MonoBehaviour type T. On first access it uses
 * an existing T in the scene. If none exists, it adds T to GameManager's GameObject when one is
 * available, or to a new GameObject named after the type. It then runs the OnCreateInstance hook.
 */
using UnityEngine;
using System.Diagnostics;

public abstract class MonoSingleton<T>: MonoBehaviour where T: MonoSingleton<T>
{
    private static T _Instance;

    /// <summary>
    ///     获取单例唯一实例
    /// </summary>
    public static T Instance
    {
        get
        {
            if(null == _Instance)
            {
                _Instance = FindObjectOfType<T>();
                if(null == _Instance)
                {
                    if(null != GameManager.Instance)
                        _Instance = GameManager.Instance.gameObject.AddComponent<T>();
                    else
                        _Instance = new GameObject(string.Format("[{0}]", typeof(T))).AddComponent<T>();
                }
                // OnCreateInstance runs each time the cached reference is null and gets filled,
                // including after the previous instance was destroyed.
                _Instance.OnCreateInstance();
            }
            return _Instance;
        }
    }

    protected virtual void OnCreateInstance()
    {
    }

    /// <summary>
    ///     用于调试的单例输出函数
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private static void Print(string value)
    {
        // Calls to Print are compiled only when UNITY_EDITOR is defined, because of the
        // Conditional attribute.
        UnityEngine.Debug.Log(value);
    }
}
