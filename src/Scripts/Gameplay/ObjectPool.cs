/*
 * Keeps one pool object per prefab name, found by name or created on demand and kept across scene
 * loads. GetObject reuses the most recently returned object or instantiates a new child linked
 * back to the pool; AddObject deactivates a returned object and stores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {

	public static ObjectPool GetPool(PoolableObject prefab)
	{
		// Lookup is by name, so prefabs sharing a name share one pool and the prefab it was
		// created with.
		GameObject obj = GameObject.Find(prefab.name + " Pool");
		if(obj)
		{
			var comp = obj.GetComponent<ObjectPool>();
			if(comp)
			{
				return comp;
			}
		}
		
		obj = new GameObject(prefab.name + " Pool");
        DontDestroyOnLoad(obj);
		var pool = obj.AddComponent<ObjectPool>();
		pool.prefab = prefab;
		return pool;
	}
	
	private PoolableObject prefab;

	private List<PoolableObject> availableObjects  = new List<PoolableObject>();
	
	public PoolableObject GetObject()
	{
		PoolableObject obj;
		int lastAvailableIndex = availableObjects.Count - 1;
		if (lastAvailableIndex >= 0)
		{
			obj = availableObjects[lastAvailableIndex];
			availableObjects.RemoveAt(lastAvailableIndex);
			obj.gameObject.SetActive(true);
		}
		else
		{
			obj = Instantiate(prefab);
			obj.transform.SetParent(transform, false);
			obj.Pool = this;
		}
		return obj;
	}
    
	public void AddObject (PoolableObject obj) {
		obj.gameObject.SetActive(false);
		availableObjects.Add(obj);
	}
}
