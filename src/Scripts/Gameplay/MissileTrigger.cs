/*
 * Sits at the right viewport edge plus offset and fires any MissileObstacle whose entering
 * collider belongs to it or one of its children.
 */
using UnityEngine;

public class MissileTrigger : MonoBehaviour {

    public Vector3 offset;

	// Use this for initialization
	void Start ()
    {
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f, -Camera.main.transform.position.z)) + offset;
	}

    public void OnTriggerEnter(Collider other)
    {
        MissileObstacle missile = other.GetComponentInParent<MissileObstacle>();

        if(missile != null)
        {
            missile.Shoot();
        }
    }
}
