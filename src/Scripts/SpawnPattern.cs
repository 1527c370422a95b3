using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnPattern : MonoBehaviour
{
    public int ID;

    // if true, will not change type when recycled
    public bool isFixedType;
    public ItemType whatToSpawn;

    // if true, will not change color when recycled
    public bool isFixedColour;
    public ItemColour spawnColour;

    // points from center of the box
    public List<Vector3> points;

	private bool firstEnable = true;

	public void Start()
	{
		// Start does the first spawn. Later enables spawn through the coroutine.
		FindObjectOfType<CollectibleSpawner>().SpawnThis(this, true);
	}

    public void OnEnable()
    {
		// Unity runs this once before Start(), which would spawn the pattern twice,
		// so the first Enable is ignored.
		if(firstEnable)
		{
			firstEnable = false;
		}
		else
		{
            StartCoroutine(Spawn());
		}
    }

    IEnumerator Spawn()
    {
        // yielding prevents errors in editor, not really called in-game.
        yield return new WaitForEndOfFrame();

        // Needs a CollectibleSpawner in the scene, else this throws.
        FindObjectOfType<CollectibleSpawner>().SpawnThis(this, true);
    }
}
