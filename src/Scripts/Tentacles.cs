using UnityEngine;

public class Tentacles : MonoBehaviour {


	private Animator anim;
	public float distance = 5f;

	// Use this for initialization
	void Start () {
	
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!anim.GetBool ("Up")) {

			// Rise while the player is within distance before this x. For example, at x 20 and
			// distance 5, rising happens between 15 and 20.
			if (transform.localPosition.x - distance < PlayerManager.distanceTraveled) {  

				if (transform.localPosition.x > PlayerManager.distanceTraveled) {
				
					anim.SetBool ("Up", true);
					return;
				}
			}
		}

		// Has to go down
		if (anim.GetBool ("Up")) {
		
			// Lower once the player is more than distance past x. In that example, after 25.
			if (transform.localPosition.x + distance < PlayerManager.distanceTraveled) {
			
				anim.SetBool ("Up", false);
			}
		}
	}
}
