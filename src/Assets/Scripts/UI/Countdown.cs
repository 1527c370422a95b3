/*
 * Counts down on this object's Text, changing it to 2 after one second and to 1 after two, then
 * destroys the object at three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {

	private Text text;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text> ();
		// Invoke finds these methods by name, so renaming set2 or set1 breaks the calls without a
		// compile error.
		Invoke ("set2" , 1);
		Invoke ("set1" , 2);
		Destroy (gameObject,3);
	}
	
	private void set2 () {
		text.text = "2";
	}

	private void set1 () {
		text.text = "1";
	}
}
