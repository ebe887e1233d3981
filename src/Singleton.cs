/*
 * Creates a single plain C# instance of T on first access using T's parameterless constructor, and
 * keeps it in a static field.
 */
using UnityEngine;

public abstract class Singleton<T> where T : new()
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
                _Instance = new T();
                // The check lets OnCreateInstance run only when T really derives from
                // Singleton<T>.
                if(_Instance is Singleton<T>)
                    (_Instance as Singleton<T>).OnCreateInstance();
            }
            return _Instance;
        }
    }

    protected virtual void OnCreateInstance()
    {
    }
}
