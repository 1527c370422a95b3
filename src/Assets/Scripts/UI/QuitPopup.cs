/*
 * Exit quits the running application when called, for example from a button.
 */
using UnityEngine;

public class QuitPopup : MonoBehaviour {

	public void Exit()
	{
		Application.Quit();
	}
}
