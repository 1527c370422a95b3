/*
 * Swims a fish forward until the Player comes within fleeDistance. It then tells its school to
 * stop, triggers a panic animation and turns away from the player before speeding off. OnDisable
 * clears the panic flag, so a fish hidden and reshown by FishSchool swims calmly again.
 */
using UnityEngine;
using Floaties.Events;

public class FishAI : MonoBehaviour {

	private Transform fleeFrom;
	private Quaternion neededRotation;
	public float fleeDistance = 10f;
	private float fleeDistanceSquared;
	private bool panicked;
	public float moveSpeed = 1.5f;
	public float moveSpeedPanicked = 10f;
	public float rotationSpeed = 10f;
	public FishSchool school { get; set; }

	private Animator anim;

	// Use this for initialization
	void Start () {
		// Kept squared so Update can compare against sqrMagnitude without a square root, e.g. 10
		// becomes 100.
		fleeDistanceSquared = fleeDistance * fleeDistance;
		anim = GetComponentInChildren<Animator>();
		// The Player is looked up once here, so a Player created later is not tracked.
		fleeFrom = FindObjectOfType<Player>().transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (!panicked)
		{
			if ((fleeFrom.position - transform.position).sqrMagnitude < fleeDistanceSquared)
			{
				school.Stop();
				panicked = true;
				anim.SetTrigger("Panic");
				// The escape heading is fixed at the moment of panic and is not updated as the
				// player moves.
				neededRotation = Quaternion.LookRotation(transform.position - fleeFrom.position, Vector3.up);
			}
			// transform.forward with Space.World moves the fish along its own facing.
			transform.Translate(transform.forward * Time.deltaTime * moveSpeed, Space.World);
		}
		else
		{
			// While more than one degree off the escape heading, the fish turns and moves at half
			// its panic speed; after that it moves at full speed.
			if (Quaternion.Angle(transform.rotation, neededRotation) > 1f)
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, neededRotation, Time.deltaTime * rotationSpeed);
				transform.Translate(transform.forward * Time.deltaTime * (moveSpeedPanicked / 2f), Space.World);
			}
			else
			{
				transform.Translate(transform.forward * Time.deltaTime * moveSpeedPanicked, Space.World);
			}
		}
	}

	public void OnDisable()
	{
		panicked = false;
	}
}
