/*
 * Spawns a fixed set of fish under this object once, then loops forever: after a random wait it
 * moves the school just ahead of the camera, shows and scatters every fish, and waits until a fish
 * calls Stop. Three seconds after that it hides them all again. Each fish holds a reference back
 * to this school, which is how its flee check ends a cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishSchool : MonoBehaviour {

	public Transform[] fishPrefabs;
	public int numberOfFish;
	public float spread = 1f;

	private List<Transform> fishList = new List<Transform>();

	private bool stopped;

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < numberOfFish; i++)
		{
			// The integer overload of Random.Range excludes its upper bound, so any prefab index
			// from 0 to Length-1 can be picked.
			Transform newFish = Instantiate(fishPrefabs[Random.Range(0, fishPrefabs.Length)]);
			newFish.SetParent(transform, true);
			newFish.localPosition = Random.insideUnitSphere * spread;
			newFish.localScale *= Random.Range(0.9f, 1.1f);
			newFish.GetComponent<FishAI>().school = this;
			// Fish stay hidden until ResetFish shows them at the start of the first cycle.
			newFish.gameObject.SetActive(false);
			fishList.Add(newFish);
		}
		StartCoroutine(RandomSchool());
	}

	IEnumerator RandomSchool()
	{
		while (true)
		{
			// The integer overload gives a whole-second wait of 5 to 9 seconds.
			yield return new WaitForSeconds(Random.Range(5, 10));
			transform.position = new Vector3(Camera.main.transform.position.x + 10f, Random.Range(-1f, 1f), 0f);
			ResetFish();
			while (!stopped)
			{
				yield return null;
			}
			yield return new WaitForSeconds(3f);
			stopped = false;
			HideFish();
		}
	}

	void HideFish()
	{
		for (int i = 0; i < fishList.Count; i++)
		{
			fishList[i].gameObject.SetActive(false);
		}
	}

	void ResetFish()
	{
		for (int i = 0; i < fishList.Count; i++)
		{
			fishList[i].gameObject.SetActive(true);
			fishList[i].localPosition = Random.insideUnitSphere * spread;
			fishList[i].localRotation = fishPrefabs[0].localRotation;
		}
	}

	public void Stop()
	{
		stopped = true;
	}
}
