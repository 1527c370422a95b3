/*
 * Animated panel showing one quest's description, its progress as "current/max" and a fill bar.
 * Open stores the max and description that later Localize and UpdateAmount calls reuse, so Open
 * must come first. Close hides the panel and later reopens it with a prompt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QuestPanel : MonoBehaviour {

	public Animator panelAnim;
	public Text descriptionText;

	[HideInInspector]
	public int max;
	[HideInInspector]
	public string description;

	public Image fill;
	
	public void Localize(string newDescription, float current)
	{
		description = newDescription;
		
		descriptionText.text = description + "  " + current + "/" + max;
	}

	public void Open(string description, float current, int max)
	{
		
		this.max = max;
		this.description = description;
		descriptionText.text = description + "  " + current + "/" + max;
		fill.fillAmount = current/max;
		
		StartCoroutine(SetTrigger());
	}
	
	/// <summary>
	/// Fires the animator trigger only at the end of the frame; tutorial mode uses its own trigger.
	/// </summary>
	IEnumerator SetTrigger()
	{
		yield return new WaitForEndOfFrame();
		
		if ( Config.mode == GameDomain.Tutorial )
		{
			panelAnim.SetTrigger("SwitchTutorial");
		}
		else
		{
			panelAnim.SetTrigger("Switch");
		}
	}
	
	public void Close()
	{
		panelAnim.SetTrigger("Switch");
		fill.fillAmount = 0f;
		
		StartCoroutine(ShowTopscorePrompt());
	}
	
	/// <summary>
	/// WaitForSeconds runs on scaled time, so this delay does not advance while timeScale is 0.
	/// </summary>
	IEnumerator ShowTopscorePrompt()
	{
		yield return new WaitForSeconds(1.5f);
		
		descriptionText.text = LocalizationManager.instance.GetWord("trytop"); 
		
		panelAnim.SetTrigger("Switch");
	}
	
	public void UpdateAmount(int amount)
	{

		fill.fillAmount = amount/(float)max;
		
		descriptionText.text = description + "  " + amount + "/" + max;
	}
	
	/// <summary>
	/// Fill uses the exact amount but the label floors it: 2.7 of 10 gives fill 0.27 and text
	/// "2/10".
	/// </summary>
	public void UpdateAmount(float amount)
	{
		fill.fillAmount = amount/(float)max;

		descriptionText.text = description + "  " + Mathf.Floor(amount) + "/" + max;
	}

	internal void Minimize()
	{
		panelAnim.SetTrigger("Switch");	
	}
}
