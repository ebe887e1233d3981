/*
 * Queue-based pool: Sapwn reuses the oldest returned object, or builds one through CreateInsatnce
 * when none is idle, and runs Before_Spawn on either; UnSpawn runs Before_UnSpawn and enqueues.
 * Init sets the three hooks once.
 */
using System.Collections.Generic;

public class UnityPool<T> where T : UnityEngine.Object
{
    public System.Action<T> Before_Spawn;
    public System.Action<T> Before_UnSpawn;
    public Handler CreateInsatnce;
    private bool inited;
    private Queue<T> pool = new Queue<T>();

    /// <summary>
    /// Counts idle objects waiting in the queue, not those handed out.
    /// </summary>
    public int Count
    {
        get
        {
            return pool.Count;
        }
    }

    public void Init(System.Action<T> BeforeSpawn, System.Action<T> BeforeUnSpawn, Handler CreateInsatnce)
    {
        // Later calls are ignored, so the first set of hooks stays.
        if (inited)
        {
            return;
        }
        this.Before_Spawn = BeforeSpawn;
        this.Before_UnSpawn = BeforeUnSpawn;
        this.CreateInsatnce = CreateInsatnce;
        inited = true;
    }

    public T Sapwn()
    {
        T target;
        if (pool.Count == 0)
        {
            target = New();
        }
        else
        {
            target = pool.Dequeue();
        }

        if (Before_Spawn != null)
        {
            Before_Spawn.Invoke(target);
        }

        return target;
    }

    public void UnSpawn(T target)
    {
        if (Before_UnSpawn != null)
        {
            Before_UnSpawn.Invoke(target);
        }

        pool.Enqueue(target);
    }

    private T New()
    {
        return CreateInsatnce.Invoke();
    }

    public delegate T Handler();
}
