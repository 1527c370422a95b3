/*
 * Button handlers that open the privacy policy page, the developer's website and its store listing
 * through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour {

	public void OpenPrivacyPolicy () {
		Application.OpenURL("https://www.dordario.com/privacy-policy.html");
	}

	public void OpenWebpage () {
		Application.OpenURL("https://www.dordario.com");
	}

	public void OpenStorePage () {
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}
}
