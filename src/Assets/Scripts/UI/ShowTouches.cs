/*
 * Moves touch markers to each player's current touch during a game. SetPlayers picks both the
 * per-frame update for 2, 3 or 4 players and the matching input reader. Update calls that update
 * only between a game start event and a game over event. Start hides all markers, and game over
 * stops updates without hiding them, so markers keep their last state.
 */
using UnityEngine;
using UnityEngine.UI;
using Floaties.Events;

public class ShowTouches : MonoBehaviour {

	public RectTransform touch1;
	public RectTransform touch2;
	public RectTransform touch3;
	public RectTransform touch4;
	public RectTransform touch12;
	public RectTransform touch34;

	bool active;


	void OnEnable()
	{
		EventManager.instance.AddListener<GameStartEvent>(OnGameStarted);
		EventManager.instance.AddListener<GameOverEvent>(OnGameOver);
	}
	
	void OnDisable()
	{
		EventManager.instance.RemoveListener<GameStartEvent>(OnGameStarted);
		EventManager.instance.RemoveListener<GameOverEvent>(OnGameOver);
	}

	void Start()
	{
		touch1.gameObject.SetActive(false);
		touch2.gameObject.SetActive(false);
		touch3.gameObject.SetActive(false);
		touch4.gameObject.SetActive(false);
		touch12.gameObject.SetActive(false);
		touch34.gameObject.SetActive(false);
	}

	/// <summary>
	/// Null until SetPlayers receives 2, 3 or 4, and Update invokes it without a check, so
	/// SetPlayers must run before a game starts.
	/// </summary>
	System.Action updateTouches;
	/// <summary>
	/// Defaults to the two-player reader; any other count passed to SetPlayers keeps the previous
	/// reader and update.
	/// </summary>
	MultiplayerInput multiplayerInput = new PlayerTwoInput();
	public void SetPlayers( int number)
	{		
		switch( number)
		{
			case 2:
				updateTouches = TouchesForTwo;
				multiplayerInput = new PlayerTwoInput();
				break;
			case 3:
				updateTouches = TouchesForThree;
				multiplayerInput = new PlayerThreeInput();
				break;
			case 4:
				updateTouches = TouchesForFour;
				multiplayerInput = new PlayerFourInput();
				break;
		}
	}

	public void Update()
	{
		if ( active )
		{
			updateTouches();
		}
	}

	void OnGameStarted(GameStartEvent e)
	{
		active = true;
	}

	void OnGameOver(GameOverEvent e)
	{
		active = false;
	}

	/// <summary>
	/// Two players use the paired markers touch12 and touch34. A position with x of -1 or less is
	/// treated as no touch and hides the marker; otherwise the position becomes both anchors,
	/// placing the marker at that normalized point of the parent.
	/// </summary>
	void TouchesForTwo()
	{
		Vector2 pos;
		
		pos = multiplayerInput.GetPositionPlayerOne();
		
		if ( pos.x > -1 )
		{
			touch12.gameObject.SetActive(true);
			touch12.anchorMin = pos;
			touch12.anchorMax = pos;
		}
		else
		{
			touch12.gameObject.SetActive(false);
		}
		
		pos = multiplayerInput.GetPositionPlayerTwo();
		
		if ( pos.x > -1 )
		{
			touch34.gameObject.SetActive(true);
			touch34.anchorMin = pos;
			touch34.anchorMax = pos;
		}
		else
		{
			touch34.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Three players use touch1 to touch3; touch4 and the paired markers are left as they are.
	/// </summary>
	void TouchesForThree()
	{
		Vector2 pos;
		
		pos = multiplayerInput.GetPositionPlayerOne();
		
		if ( pos.x > -1 )
		{
			touch1.gameObject.SetActive(true);
			touch1.anchorMin = pos;
			touch1.anchorMax = pos;
		}
		else
		{
			touch1.gameObject.SetActive(false);
		}
		
		pos = multiplayerInput.GetPositionPlayerTwo();
		
		if ( pos.x > -1 )
		{
			touch2.gameObject.SetActive(true);
			touch2.anchorMin = pos;
			touch2.anchorMax = pos;
		}
		else
		{
			touch2.gameObject.SetActive(false);
		}
		
		pos = multiplayerInput.GetPositionPlayerThree();
		
		if ( pos.x > -1 )
		{
			touch3.gameObject.SetActive(true);
			touch3.anchorMin = pos;
			touch3.anchorMax = pos;
		}
		else
		{
			touch3.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Four players use touch1 to touch4, with the same show-or-hide rule for each player.
	/// </summary>
	void TouchesForFour()
	{
		Vector2 pos;
		
		pos = multiplayerInput.GetPositionPlayerOne();
		
		if ( pos.x > -1 )
		{
			touch1.gameObject.SetActive(true);
			touch1.anchorMin = pos;
			touch1.anchorMax = pos;
		}
		else
		{
			touch1.gameObject.SetActive(false);
		}
		
		pos = multiplayerInput.GetPositionPlayerTwo();
		
		if ( pos.x > -1 )
		{
			touch2.gameObject.SetActive(true);
			touch2.anchorMin = pos;
			touch2.anchorMax = pos;
		}
		else
		{
			touch2.gameObject.SetActive(false);
		}
		
		pos = multiplayerInput.GetPositionPlayerThree();
		
		if ( pos.x > -1 )
		{
			touch3.gameObject.SetActive(true);
			touch3.anchorMin = pos;
			touch3.anchorMax = pos;
		}
		else
		{
			touch3.gameObject.SetActive(false);
		}
		
		pos = multiplayerInput.GetPositionPlayerFour();
		
		if ( pos.x > -1 )
		{
			touch4.gameObject.SetActive(true);
			touch4.anchorMin = pos;
			touch4.anchorMax = pos;
		}
		else
		{
			touch4.gameObject.SetActive(false);
		}
	}
}
