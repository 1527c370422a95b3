/*
 * Lays background pieces end to end along x and keeps the strip going. Start places
 * numberOfObjects pooled pieces, LateUpdate watches the leftmost one, and Recycle returns that
 * piece to its pool and appends a newly drawn piece after the last. nextPosition is the running
 * edge that both use, and lastUsedIndex avoids repeating the previous prefab when there is more
 * than one.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Background : MonoBehaviour
{
	public BackgroundItem[] prefabs;
	
	public Transform backBorderItem;
	
	public Vector3 startPosition;
	
	private float offset;
	/// <summary>
	/// Running right edge of the strip; each piece is centred half its width past it, so widths 4
	/// then 6 from x=0 give centres 2 and 7 and an edge of 10.
	/// </summary>
	private Vector3 nextPosition;
	
	// Unity doesn't serialize these types by default, so hide it from inspector view.
	private Queue<BackgroundItem> objectQueue;

	public int numberOfObjects;
	
	int lastUsedIndex;
	
	void Awake()
	{
		for(int i = 0; i < prefabs.Length; ++i)
		{
			SceneManager.MoveGameObjectToScene(prefabs[i].gameObject, SceneManager.GetSceneByName("MainScene"));
		}
	}
	
	void Start()
	{
		nextPosition = startPosition + transform.position;
		
		lastUsedIndex = -1;
		objectQueue = new Queue<BackgroundItem>(numberOfObjects);

		for(int i = 0; i < numberOfObjects; ++i)
		{
			lastUsedIndex = RandomRangeExcept(0, prefabs.Length, lastUsedIndex);
			BackgroundItem prefab = prefabs[lastUsedIndex];

			BackgroundItem spawned = prefab.GetPooledInstance<BackgroundItem>();
			nextPosition.x += spawned.itemBounds.extents.x;
			spawned.transform.localPosition = nextPosition;
			nextPosition.x += spawned.itemBounds.extents.x;
			nextPosition.x += offset;
			objectQueue.Enqueue(spawned);
		}
	}
	
	void LateUpdate()
	{
		// The queue's head is the oldest, leftmost piece, and at most one piece is recycled per
		// frame.
		BackgroundItem item = objectQueue.Peek();
		if (item.itemBounds.extents.x + item.transform.position.x < backBorderItem.position.x)
		{
			Recycle();
		}
	}
	
	void Recycle()
	{
		// Get the next piece in the queue, move it to the end.
		BackgroundItem item = objectQueue.Dequeue();

		item.ReturnToPool();

		lastUsedIndex = RandomRangeExcept(0, prefabs.Length, lastUsedIndex);
		BackgroundItem prefab = prefabs[lastUsedIndex];
		
		item = prefab.GetPooledInstance<BackgroundItem>();
		// Reset the 'starting' position
		nextPosition.x += item.itemBounds.extents.x;
		item.transform.localPosition = nextPosition;
		nextPosition.x += item.itemBounds.extents.x;
		nextPosition.x += offset;
		objectQueue.Enqueue(item);
	}
	
	/// <summary>
	/// Max is exclusive, and a draw equal to except moves to the next index with wrap-around: with
	/// max 3 and except 2, a draw of 2 becomes 0. An except of -1 never matches.
	/// </summary>
	int RandomRangeExcept(int min, int max, int except)
	{
		int rand = UnityEngine.Random.Range(min, max);
		if(rand == except) rand = (rand + 1) % max;
		return rand;
	}
}
