using UnityEngine;

/// <summary>
/// Pooled GameObjects are shown while in use and hidden while they wait in the pool.
/// </summary>
public class GameObjectPool : SubPoolInfo<GameObject>
{
    public GameObjectPool(string ID, int limitNumber, GameObject prefab) : base(ID, limitNumber, prefab)
    {
    }

    /// <summary>
    /// Registered as the pool's before-unspawn hook, so this runs when an object is returned.
    /// </summary>
    protected override void AfterSpawn(GameObject obj)
    {
        obj.gameObject.SetActive(false);
    }

    protected override void BeforeSpawn(GameObject obj)
    {
        obj.gameObject.SetActive(true);
    }

    protected override GameObject CreateNew()
    {
        return GameObject.Instantiate(Prefab);
    }
}
