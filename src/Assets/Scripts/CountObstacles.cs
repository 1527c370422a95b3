/*
 * Invokes ObstaclePassed when a collider carrying an Obstacle of type Obstacle enters this
 * trigger, if anyone subscribed.
 */
using System;
using UnityEngine;

public class CountObstacles : MonoBehaviour {

    public Action ObstaclePassed;

    void OnTriggerEnter(Collider enteredCollider)
	{
        Obstacle o = enteredCollider.GetComponent<Obstacle>();
        if (o != null && o.type == ObstacleType.Obstacle && ObstaclePassed != null)
            ObstaclePassed();
	}
}
