/*
 * Raises one RecolouredEvent on the first entry of a Player-tagged collider after each enable;
 * OnEnable re-arms the flag.
 */
using UnityEngine;

public class RecolourerPassDetect : MonoBehaviour
{
	private bool messageSent;

	public void OnEnable()
	{
		messageSent = false;
	}

    private void OnTriggerEnter(Collider enteredCollider)
    {
        if(!messageSent)
        {
            if(enteredCollider.CompareTag("Player"))
            {
                messageSent = true;
                EventManager.instance.Raise(new Floaties.Events.RecolouredEvent());
            }
        }
    }
}
