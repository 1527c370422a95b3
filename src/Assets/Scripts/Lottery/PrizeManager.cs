/*
 * Triggers the prize panel's show and hide animations and sets its label to the name the
 * InstantiatePrize callback returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeManager : MonoBehaviour {
	public Animator anim;
	public Text prizeName;

	public System.Func<PrizeTier, string> InstantiatePrize;

	public void GetPrize(PrizeTier prize) {
		anim.SetTrigger ("Show");
		prizeName.text = InstantiatePrize(prize);
	}

	public void Hide() {
		anim.SetTrigger ("Hide");
	}
}
