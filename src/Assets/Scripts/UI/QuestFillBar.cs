/*
 * Shows quest progress out of 15 on a fill bar and a label when the object starts. If no quest is
 * in progress and fewer than 15 are done, the bar animates up by one step; otherwise it is set
 * directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QuestFillBar : MonoBehaviour {

	/// <summary>
	/// The fill divides by 16 rather than 15, except that exactly 15 done fills the bar: 8 done
	/// gives 0.5, 15 gives 1.
	/// </summary>
	int max = 16;

	public Text textQuestsDone;
	public Image fill;
	public GameObject effectMaxedOut;

	void Start()
	{


		if (( QuestManager.Instance.questInProgress == -1 ) && (QuestManager.Instance.questsDone < 15))
		{
			StartCoroutine(FillBar());
		}
		else
		{
			fill.fillAmount = QuestManager.Instance.questsDone == 15 ? 1 : QuestManager.Instance.questsDone/(float)max;
		}

		textQuestsDone.text = QuestManager.Instance.questsDone + "/" + 15 + " " + LocalizationManager.instance.GetWord("numberquestsdone").TrimStart(' ');
	}

	IEnumerator FillBar()
	{

		float from = (QuestManager.Instance.questsDone - 1)/(float)max;
		float to = QuestManager.Instance.questsDone == 15 ? 1 : QuestManager.Instance.questsDone/(float)max;
		float t = 0;

		// Runs for about one second of unscaled time; Lerp clamps t, so the last frame lands
		// exactly on to.
		while ( t < 1f )
		{
			t += Time.unscaledDeltaTime;
			fill.fillAmount = Mathf.Lerp(from, to, t);
			yield return null;
		}

		if ( QuestManager.Instance.questsDone == 15 )
		{
			CoinManager.Instance.AddAmount(100);
			RectTransform n = Instantiate(effectMaxedOut).GetComponent<RectTransform>();
			n.SetParent(this.transform, false);
		}
	}
}
