/*
 * Each time the object is enabled, it moves to a random local position inside the from-to box.
 */
using UnityEngine;

public class RandomLocalPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;

    private void OnEnable()
    {
		transform.localPosition = new Vector3(Random.Range(from.x, to.x),
		                      								   Random.Range(from.y, to.y),
		                      								   Random.Range(from.z, to.z));
    }
}
