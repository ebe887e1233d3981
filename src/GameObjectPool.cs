/*
 * Pools clones of one prefab: objects are deactivated when returned and reactivated when handed
 * out, and new ones are instantiated from the prefab when none are idle.
 */
using UnityEngine;

public class GameObjectPool : SubPoolInfo<GameObject>
{
    public GameObjectPool(string ID, int limitNumber, GameObject prefab) : base(ID, limitNumber, prefab)
    {
    }

    protected override void BeforeUnSpawn(GameObject obj)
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
