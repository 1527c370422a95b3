/*
 * Shows the rewarded video ad when it is ready and passes its result to the caller's callback;
 * otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAd : MonoBehaviour {

	public void WatchAd( System.Action<ShowResult> handleShowResult)
	{		
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = handleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		
	}
}
