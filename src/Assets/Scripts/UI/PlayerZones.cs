/*
 * Lays out touch-zone panels for two to four players by setting their anchors, so each panel
 * covers a fraction of its parent. Start hides all panels, and SetPlayers chooses the layout
 * before the game starts. On touch input the panels are then shown for three seconds before the
 * whole object is destroyed; otherwise the object is destroyed at once.
 */
using UnityEngine;
using Floaties.Events;

public class PlayerZones : MonoBehaviour {

	public RectTransform panel1;
	public RectTransform panel2;
	public RectTransform panel3;
	public RectTransform panel4;

	public RectTransform panel12;
	public RectTransform panel34;

	void OnEnable()
	{
		EventManager.instance.AddListener<GameStartEvent>(OnGameStarted);
	}

	void OnDisable()
	{
		EventManager.instance.RemoveListener<GameStartEvent>(OnGameStarted);
	}

	void Start()
	{
		panel1.gameObject.SetActive(false);
		panel2.gameObject.SetActive(false);
		panel3.gameObject.SetActive(false);
		panel4.gameObject.SetActive(false);
		panel12.gameObject.SetActive(false);
		panel34.gameObject.SetActive(false);
	}


	/// <summary>
	/// Counts other than 2, 3 or 4 leave the anchors unchanged.
	/// </summary>
	public void SetPlayers( int number)
	{
		if ( number == 2 )
		{
			SetForTwo();
		}
		if ( number == 3 )
		{
			SetForThree();
		}
		if ( number == 4 )
		{
			SetForFour();
		}
	}

	/// <summary>
	/// Two players share halves: panel12 takes the left half and panel34 the right. Every
	/// single-player panel gets both anchors at the bottom-left corner, so it no longer spans a
	/// region.
	/// </summary>
	void SetForTwo()
	{
		panel1.anchorMin = Vector2.zero;
		panel1.anchorMax = Vector2.zero;

		panel2.anchorMin = Vector2.zero;
		panel2.anchorMax = Vector2.zero;

		panel3.anchorMin = Vector2.zero;
		panel3.anchorMax = Vector2.zero;
		
		panel4.anchorMin = Vector2.zero;
		panel4.anchorMax = Vector2.zero;


		panel12.anchorMin = new Vector2(0,0);
		panel12.anchorMax = new Vector2(0.5f,1);
		
		panel34.anchorMin = new Vector2(0.5f,0);
		panel34.anchorMax = new Vector2(1,1);
	}

	/// <summary>
	/// Panel1 is the top-left quarter, panel2 the bottom-left quarter and panel3 the whole right
	/// half; panel4 and the paired panels are collapsed.
	/// </summary>
	void SetForThree()
	{
		panel1.anchorMin = new Vector2(0,0.5f);
		panel1.anchorMax = new Vector2(0.5f, 1);

		panel2.anchorMin = new Vector2(0, 0);
		panel2.anchorMax = new Vector2(0.5f, 0.5f);
		
		panel3.anchorMin = new Vector2(0.5f, 0);
		panel3.anchorMax = new Vector2(1, 1);

		panel4.anchorMin = Vector2.zero;
		panel4.anchorMax = Vector2.zero;


		panel12.anchorMin = Vector2.zero;
		panel12.anchorMax = Vector2.zero;


		panel34.anchorMin = Vector2.zero;
		panel34.anchorMax = Vector2.zero;
	}

	/// <summary>
	/// Four quadrants: panel1 top-left, panel2 bottom-left, panel3 top-right, panel4 bottom-right;
	/// the paired panels are collapsed.
	/// </summary>
	void SetForFour()
	{
		panel1.anchorMin = new Vector2(0, 0.5f);
		panel1.anchorMax = new Vector2(0.5f, 1);
		
		panel2.anchorMin = new Vector2(0, 0);
		panel2.anchorMax = new Vector2(0.5f, 0.5f);
		
		panel3.anchorMin = new Vector2(0.5f, 0.5f);
		panel3.anchorMax = new Vector2(1, 1);
		
		panel4.anchorMin = new Vector2(0.5f, 0);
		panel4.anchorMax = new Vector2(1, 0.5f);


		panel12.anchorMin = Vector2.zero;
		panel12.anchorMax = Vector2.zero;


		panel34.anchorMin = Vector2.zero;
		panel34.anchorMax = Vector2.zero;
	}

	void OnGameStarted(GameStartEvent e)
	{
		if ( InputVariant.GetInputVariant() == InputMethod.TOUCH )
		{
			panel1.gameObject.SetActive(true);
			panel2.gameObject.SetActive(true);
			panel3.gameObject.SetActive(true);
			panel4.gameObject.SetActive(true);
			panel12.gameObject.SetActive(true);
			panel34.gameObject.SetActive(true);

			// The delayed destroy leaves the zones visible for the first three seconds of a run.
			Destroy(this.gameObject, 3f);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
