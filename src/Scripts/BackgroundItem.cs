using UnityEngine;

public class BackgroundItem : PoolableObject
{
	//Bounds of the item - created at runtime using the item's renderers
	[HideInInspector]public Bounds itemBounds;

	// Create a bounding box around all of the objects that are part of this piece of the background.
	// Should be a single object, with 'sub items' as child GameObjects, eg. trees, bushes, rocks..
	void Awake()
	{
		// Bounds are in world space as of Awake. Without a renderer, they start as a zero-size box
		// at the object's position.
		if(GetComponent<Renderer>()) 
		{
			itemBounds = GetComponent<Renderer>().bounds;
		} 
		else 
		{
			itemBounds = new Bounds(transform.position, Vector3.zero);
		}
		
		// The recursive walk grows the box over every renderer at any depth below this object.
		AddChildrenToBounds(transform);
	}
	
	void AddChildrenToBounds(Transform parent)
	{
		foreach(Transform t in parent)
		{
			if(t.GetComponent<Renderer>()) itemBounds.Encapsulate(t.GetComponent<Renderer>().bounds);
			AddChildrenToBounds(t);
		}
	}

	void OnDrawGizmosSelected() 
	{
		Gizmos.color = Color.white;
		if(transform.root == transform)
		{
			Gizmos.DrawWireCube(itemBounds.center + transform.position, itemBounds.size);
		}
		else
		{
			Gizmos.DrawWireCube(itemBounds.center, itemBounds.size);
		}
	}
}
