/*
 * Logs, at start, the name of the GameObject that colparticles maps to PlayerColour.Blue.
 */
using UnityEngine;

public class testinglists : MonoBehaviour {

	[System.Serializable]
	public class ColouredParticles : LinkedLists<PlayerColour, GameObject>
	{
	}
	
	public ColouredParticles colparticles;
	
	void Start()
	{
		Debug.Log(colparticles[PlayerColour.Blue].name);
	}
}
