/*
 * Wraps a UnityPool with a cap on objects handed out at once: Spawn returns null once
 * CurrentActiveNumber reaches PoolLimitNumber, and UnSpawn gives an object back and frees a slot.
 * Subclasses supply the prepare and create hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SubPoolInfo<T> where T : UnityEngine.Object
{
    public string ID
    {
        get;
        private set;
    }

    public int PoolLimitNumber;

    public int CurrentActiveNumber
    {
        get;
        private set;
    }

    private UnityPool<T> _myPool = new UnityPool<T>();
    private List<T> _ActiveObjects = new List<T>();
    protected T Prefab;

    protected SubPoolInfo(string ID, int limitNumber, T prefab)
    {
        this.ID = ID;
        this.PoolLimitNumber = limitNumber;
        this.Prefab = prefab;
        _myPool.Init(BeforeSpawn, BeforeUnSpawn, CreateNew);
    }

    public T Spawn()
    {
        // Example: limit 2, two spawns bring the count to 2 and a third returns null; one UnSpawn
        // drops it to 1 and the next Spawn reuses that object.
        if (CurrentActiveNumber >= PoolLimitNumber)
        {
            return null;
        }

        CurrentActiveNumber += 1;
        T obj = _myPool.Sapwn();
        _ActiveObjects.Add(obj);

        return obj;
    }

    public void UnSpawn(T removedObj)
    {
        _myPool.UnSpawn(removedObj);
        CurrentActiveNumber -= 1;
        _ActiveObjects.Remove(removedObj);
    }

    protected abstract void BeforeSpawn(T obj);

    protected abstract void BeforeUnSpawn(T obj);

    protected abstract T CreateNew();
}
