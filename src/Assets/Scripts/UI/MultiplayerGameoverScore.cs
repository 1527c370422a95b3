/*
 * On game over, shows up to three finishers from PlayerManagerMulti as character models on the
 * podium spots, coloring each plaque by that player's colour index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Floaties.Events;

public class MultiplayerGameoverScore : MonoBehaviour {

	public Transform[] spots;
	public Image[] plaques;
	public Color32[] colours;

	void OnEnable () {
		EventManager.instance.AddListener<GameOverEvent> (OnGameOver);
	}

	void OnDisable () {
		EventManager.instance.RemoveListener<GameOverEvent> (OnGameOver);
	}

	void OnGameOver (GameOverEvent e) {
		List<string> order = FindObjectOfType<PlayerManagerMulti>().GetFinalOrder();
		List<int> coloursOrder = FindObjectOfType<PlayerManagerMulti>().GetFinalColoursOrder();
		// Walks the order from its end, so the last entry takes spot 0. With four names, indices
		// 3, 2 and 1 fill spots 0, 1 and 2.
		for (int i = order.Count - 1, j = 0; i >= 0 && j<3; i--, j++) {
			GameObject newCharacter = Instantiate(Resources.Load("Characters/" + order[i])) as GameObject;
			newCharacter.transform.SetParent(spots[j],false);
			// Moves the model and all of its children onto the UI layer.
			SetLayerRecursive(newCharacter.transform,LayerMask.NameToLayer("UI"));
			Animator reference = newCharacter.GetComponentInChildren<Animator>();
			if (reference != null) {
				// Unscaled time keeps the model animating when Time.timeScale is zero.
				reference.updateMode = AnimatorUpdateMode.UnscaledTime;
			}
			// Both lists are read at index i, so they must be in the same order.
			plaques[j].color = colours[coloursOrder[i]];
		}
		// With only two players the third plaque is hidden.
		plaques[2].gameObject.SetActive(order.Count>2);
	}

	void SetLayerRecursive(Transform trans, int layer) {
		trans.gameObject.layer = layer;
		foreach (Transform child in trans)
			SetLayerRecursive(child, layer);
	}
}
