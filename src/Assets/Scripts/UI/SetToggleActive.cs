/*
 * Turns on the player-count toggle that matches the last chosen count, then switches each toggle's
 * first persistent listener to run only in play mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetToggleActive : MonoBehaviour {

	public Toggle toggle2;
	public Toggle toggle3;
	public Toggle toggle4;

	void Start()
	{
		// Changing isOn raises onValueChanged, so these assignments run with whatever state that
		// listener had before.
		toggle2.isOn = Config.lastNumberOfPlayers == 2;
		toggle3.isOn = Config.lastNumberOfPlayers == 3;
		toggle4.isOn = Config.lastNumberOfPlayers == 4;

		toggle2.onValueChanged.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
		toggle3.onValueChanged.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
		toggle4.onValueChanged.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
	}
}
