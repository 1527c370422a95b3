/*
 * Builds a ring of stands around this object and lets the user spin the ring about the up axis by
 * dragging with the mouse or the first touch. While input is held, the ring follows each frame's
 * horizontal drag. After release, it coasts at the average of the last 50 samples. Once that
 * average is small, it turns toward the stand nearest snapObject until their x and z match within
 * 0.01.
 */
using UnityEngine;
using System.Collections.Generic;

public class Carousel : MonoBehaviour
{
    public int numberOfPlatforms;
    public float rotationRate = 1f;
    public float tiltAngle;
    public Vector3 offset;
    public GameObject placePrefab;
    public Transform snapObject;

    private int nearest;
    private Vector2 delta = Vector2.zero;
    private float movAverageX;
    private List<float> movArrayX = new List<float>();
    private float frameCounter = 50;
    private List<Transform> createdStands = new List<Transform>();

    private void Awake()
    {
        for(int i = 0; i < numberOfPlatforms; i++)
        {
            CreatePosition(i);
        }
    }

    private void CreatePosition(int index)
    {
        // Stands are spaced equally, so with 4 platforms they sit at 0, 90, 180 and 270 degrees
        // around offset.
        float angle = (index * 360f) / numberOfPlatforms;
        Vector3 position = Quaternion.AngleAxis(angle, Vector3.up) * offset;
        GameObject stand = Instantiate(placePrefab, position, Quaternion.identity);
        stand.name = "Stand" + index;
        stand.transform.SetParent(transform, false);
        stand.transform.localRotation = Quaternion.Euler(tiltAngle, 0, 0);
        createdStands.Add(stand.transform);
    }

    private void Update()
    {
        delta = Vector2.zero;

        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // Mouse Y is recorded too, but only delta.x ever drives rotation.
            if(Input.GetMouseButton(0))
                delta.Set(-Input.GetAxis("Mouse X") * rotationRate, -Input.GetAxis("Mouse Y") * rotationRate);
        }
        else if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
                delta = touch.deltaPosition * rotationRate;
        }

        if( movArrayX.Count >= frameCounter )
            movArrayX.RemoveAt(0);
        
        movArrayX.Add( delta.x );

        if(Input.touchCount == 0 && !Input.GetMouseButton(0))
        {
			movAverageX = 0;

			for( int i = 0; i < movArrayX.Count; i++ )
				movAverageX += movArrayX[i];
			// Count is at least 1 here because a sample was just added above.
			movAverageX /= movArrayX.Count;

            // Fade out the velocity and substitute it by the snap
			if( Mathf.Abs(movAverageX) > 0.1f )
        		transform.RotateAround(transform.position, Vector3.up, movAverageX); 
			else if( Mathf.Abs(snapObject.position.x - createdStands[nearest].position.x) > 0.01f || Mathf.Abs(snapObject.position.z - createdStands[nearest].position.z) > 0.01f )
			{
                // Check which is the nearest and then move perpendicular to it from X axis because it's a circular motion
                FindNearest();
				// Turns by half the x gap, but by at least 0.2 degrees: a gap of -3 gives -1.5
				// degrees, and a gap of -0.1 gives -0.2.
				if(createdStands[nearest].position.x < snapObject.position.x)
					transform.RotateAround(transform.position, Vector3.up, Mathf.Min(-0.2f, (createdStands[nearest].position.x - snapObject.position.x)/2 ));
				else
					transform.RotateAround(transform.position, Vector3.up, Mathf.Max(0.2f, (createdStands[nearest].position.x - snapObject.position.x)/2 ));
			}
        }
		else
			transform.RotateAround(transform.position, Vector3.up, delta.x);	
    }

	/// <summary>
	/// Keeps the index with the smallest squared distance to snapObject, and ties keep the earlier
	/// stand. The condition before the call uses the index from the previous call, which starts at
	/// 0.
	/// </summary>
	private void FindNearest()
	{
        float dist = Mathf.Infinity;
        float lastDist = Mathf.Infinity;
        for (int i = 0; i < createdStands.Count; i++)
        {
            dist = (snapObject.position - createdStands[i].position).sqrMagnitude;
            if (dist < lastDist)
            {
                lastDist = dist;
                nearest = i;
            }
        }
	}
}
