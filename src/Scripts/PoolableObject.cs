/*
 * Lets a prefab hand out pooled copies. GetPooledInstance looks up this prefab's ObjectPool on
 * first use, caches it and returns the next object cast to T. ReturnToPool gives an instance back
 * to its Pool, or destroys it if none is set.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour
{
    #region System Variables

    [System.NonSerialized]
    ObjectPool poolInstanceForPrefab;

    #endregion

    #region System Functions

    public T GetPooledInstance<T>() where T : PoolableObject
    {
        if(!poolInstanceForPrefab)
        {
            poolInstanceForPrefab = ObjectPool.GetPool(this);
        }
        return (T)poolInstanceForPrefab.GetObject();
    }

    #endregion

    #region Public Methods

    public ObjectPool Pool
    {
        get;
        set;
    }

    //Return this instance to the Pool or be destroyed if there is no Pool.
    public void ReturnToPool()
    {
        if(Pool)
        {
			Pool.AddObject(this);
        }
		else
		{
			Destroy(gameObject);
		}
    }

    void OnLevelWasLoaded()
    {
        ReturnToPool();
    }

    #endregion
}
