/*
 * Sets up a two-, three- or four-player round and reports its results. Assigning NumberOfPlayers
 * runs UpdatePlayers, which saves the count to Config, raises PlayerCountChangedEvent, picks the
 * input scheme, turns the red and yellow players on or off, and adds or removes the spring joints
 * that pair bodies in the two-player mode before it respawns the characters. UpdateScore fills the
 * per-colour counters, and GetFinalOrder and GetFinalColoursOrder rank the same scores lowest
 * first. GameOver mutes player audio, publishes the score, fades out and slows time, then raises
 * GameOverEvent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Floaties.Events;

public class PlayerManagerMulti : PlayerManager
{
    public Text counterBlue;
    public Text counterGreen;
    public Text counterRed;
    public Text counterYellow;

    int _numberOfPlayers;
    /// <summary>
    /// Every assignment reruns UpdatePlayers, even one that repeats the current value, so it raises
    /// the count event again, replaces multiplayerInput and respawns the characters.
    /// </summary>
    public int NumberOfPlayers
    {
        get { return _numberOfPlayers; }
        set
        {
            _numberOfPlayers = value;
            UpdatePlayers();
        }
    }

    // Interface to handle player input
    public MultiplayerInput multiplayerInput;

    public override void Start()
    {
        // This is set before base.Start runs, so the players, joints and input scheme already
        // match the saved count by then.
        NumberOfPlayers = Config.lastNumberOfPlayers;
        base.Start();
    }

    protected override IEnumerator GameOver()
    {
        // Setting the exposed mixer parameter PlayerVolume to -80 dB silences player sounds for
        // the ending.
        audioMixer.SetFloat("PlayerVolume", -80f);

        // Inform the game that the score has been updated
        EventManager.instance.Raise(new ScoreUpdateEvent(Score));
        scoreUpdated = true;

        // Fade to black
        SceneFadeInOut fade = FindObjectOfType<SceneFadeInOut>();
        // This needs a SceneFadeInOut in the scene. The two-second fade runs as a coroutine on
        // that object, so it plays alongside this one.
        fade.StartCoroutine(fade.FadeOut(2f));

        // Slow down time
        while (Time.timeScale > slowMotionSpeed)
        {
            Time.timeScale -= 0.01f;
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            yield return null;
        }
        Time.timeScale = slowMotionSpeed;
        Time.fixedDeltaTime = slowMotionSpeed * 0.02f;

        // Wait a little
        yield return new WaitForSeconds(1f*slowMotionSpeed);

        // Load GameOver scene
        EventManager.instance.Raise(new GameOverEvent());

        Time.timeScale = 0f;
    }

    protected override void UpdateScore()
    {
        base.UpdateScore();
        counter.text = Score.ToString();
        
        // With two players there are two teams of two bodies: blue and green add up on
        // counterBlue, red and yellow on counterGreen, and counterRed and counterYellow keep
        // whatever they last showed. With three players counterYellow still shows
        // playerYellow.score.
        if (_numberOfPlayers == 2)
        {
            counterBlue.text = (playerBlue.score + playerGreen.score).ToString();
            counterGreen.text = (playerRed.score + playerYellow.score).ToString();
        }
        else
        {
            counterBlue.text = playerBlue.score.ToString();
            counterGreen.text = playerGreen.score.ToString();
            counterRed.text = playerRed.score.ToString();
            counterYellow.text = playerYellow.score.ToString();
        }
    }

    /// <summary>
    /// Returns prefab names from lowest to highest score, so the winner comes last. With two
    /// players the blue-plus-green team is prefab 0 and red-plus-yellow is prefab 1, and a tie puts
    /// prefab 1 last. With three or four players OrderBy is stable, so equal scores keep blue,
    /// green, red, yellow order; blue 3, green 7, red 5 gives prefab 0, prefab 2, prefab 1. Any
    /// other count gives an empty list.
    /// </summary>
    public List<string> GetFinalOrder()
    {
        List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();
        switch (NumberOfPlayers)
        {
            case 2:
                List<string> links = new List<string>();
                if ((playerBlue.score + playerGreen.score) > (playerRed.score + playerYellow.score))
                {
                    links.Add(Config.playerPrefabs[1]);
                    links.Add(Config.playerPrefabs[0]);
                } else
                {
                    links.Add(Config.playerPrefabs[0]);
                    links.Add(Config.playerPrefabs[1]);
                }
                return links;
            case 3:
                scores.Add(new KeyValuePair<string, int>(Config.playerPrefabs[0], playerBlue.score));
                scores.Add(new KeyValuePair<string, int>(Config.playerPrefabs[1], playerGreen.score));
                scores.Add(new KeyValuePair<string, int>(Config.playerPrefabs[2], playerRed.score));
                return (from i in scores orderby i.Value select i.Key).ToList();
            case 4:
                scores.Add(new KeyValuePair<string, int>(Config.playerPrefabs[0], playerBlue.score));
                scores.Add(new KeyValuePair<string, int>(Config.playerPrefabs[1], playerGreen.score));
                scores.Add(new KeyValuePair<string, int>(Config.playerPrefabs[2], playerRed.score));
                scores.Add(new KeyValuePair<string, int>(Config.playerPrefabs[3], playerYellow.score));
                return (from i in scores orderby i.Value select i.Key).ToList();
            default:
                return new List<string>();
        }
    }


    /// <summary>
    /// Ranks the same way as GetFinalOrder, lowest first, but returns PlayerColour values as ints.
    /// In the two-player mode Blue stands for the blue-plus-green team and Red for red-plus-yellow,
    /// and a tie puts Red last.
    /// </summary>
    public List<int> GetFinalColoursOrder()
    {
        List<KeyValuePair<int, int>> scoresC = new List<KeyValuePair<int, int>>();
        switch (NumberOfPlayers)
        {
            case 2:
                List<int> links = new List<int>();
                if ((playerBlue.score + playerGreen.score) > (playerRed.score + playerYellow.score))
                {
                    links.Add((int)(PlayerColour.Red));
                    links.Add((int)(PlayerColour.Blue));
                }
                else
                {
                    links.Add((int)(PlayerColour.Blue));
                    links.Add((int)(PlayerColour.Red));
                }
                return links;
            case 3:
                scoresC.Add(new KeyValuePair<int, int>((int)(PlayerColour.Blue), playerBlue.score));
                scoresC.Add(new KeyValuePair<int, int>((int)(PlayerColour.Green), playerGreen.score));
                scoresC.Add(new KeyValuePair<int, int>((int)(PlayerColour.Red), playerRed.score));
                return (from i in scoresC orderby i.Value select i.Key).ToList();
            case 4:
                scoresC.Add(new KeyValuePair<int, int>((int)(PlayerColour.Blue), playerBlue.score));
                scoresC.Add(new KeyValuePair<int, int>((int)(PlayerColour.Green), playerGreen.score));
                scoresC.Add(new KeyValuePair<int, int>((int)(PlayerColour.Red), playerRed.score));
                scoresC.Add(new KeyValuePair<int, int>((int)(PlayerColour.Yellow), playerYellow.score));
                return (from i in scoresC orderby i.Value select i.Key).ToList();
            default:
                return new List<int>();
        }
    }

    /// <summary>
    /// Only a toggle that is switched on changes the count, but the click sound plays on every
    /// call, including a switch-off.
    /// </summary>
    public void TogglePlayerNumberTwo(bool toggleOn)
    {
        if (toggleOn)
            NumberOfPlayers = 2;
        Singleton<UIAudio>.Instance.PlayClick();
    }

    public void TogglePlayerNumberThree(bool toggleOn)
    {
        if (toggleOn)
            NumberOfPlayers = 3;
        Singleton<UIAudio>.Instance.PlayClick();
    }

    public void TogglePlayerNumberFour(bool toggleOn)
    {
        if (toggleOn)
            NumberOfPlayers = 4;
        Singleton<UIAudio>.Instance.PlayClick();
    }

    /// <summary>
    /// Config.lastNumberOfPlayers is written first because PlayerMulti reads it when it respawns
    /// its character during the ResetPlayerCharacter calls below. A count other than 2, 3 or 4
    /// still saves the value and raises the event, but leaves the players as they are.
    /// </summary>
    void UpdatePlayers()
    {
        Config.lastNumberOfPlayers = _numberOfPlayers;

        // Inform the game that the player count has changed
        EventManager.instance.Raise(new PlayerCountChangedEvent(_numberOfPlayers));

        switch (_numberOfPlayers)
        {
            // The two-player mode keeps all four bodies active and then ties them in pairs with
            // SetJoints, blue to green and red to yellow.
            case 2:
                // Activate 4 Players
                playersActive = 4;
                numberOfPlayersTotal = 4;
                multiplayerInput = new PlayerTwoInput();

                // Set Joints
                playerRed.gameObject.SetActive(true);
                playerYellow.gameObject.SetActive(true);
                SetJoints();

                // Colorize Players & Toggle Character Animation
                playerBlue.ResetPlayerCharacter();
                playerGreen.ResetPlayerCharacter();
                playerRed.ResetPlayerCharacter();
                playerYellow.ResetPlayerCharacter();
                break;
            
            case 3:
                // Activate 3 Players
                playersActive = 3;
                numberOfPlayersTotal = 3;
                multiplayerInput = new PlayerThreeInput();

                // Set Joints
                playerRed.gameObject.SetActive(true);
                // Yellow is switched off and is not respawned below. The pair joints are removed
                // so blue and red move on their own.
                playerYellow.gameObject.SetActive(false);
                RemoveJoints();

                // Colorize Players & Toggle Character Animation
                playerBlue.ResetPlayerCharacter();
                playerGreen.ResetPlayerCharacter();
                playerRed.ResetPlayerCharacter();
                break;

            case 4:
                // Activate 4 Players (as default)
                playersActive = 4;
                numberOfPlayersTotal = 4;
                multiplayerInput = new PlayerFourInput();

                playerRed.gameObject.SetActive(true);
                playerYellow.gameObject.SetActive(true);
                RemoveJoints();

                // Colorize Players & Toggle Character Animation
                playerBlue.ResetPlayerCharacter();
                playerGreen.ResetPlayerCharacter();
                playerRed.ResetPlayerCharacter();
                playerYellow.ResetPlayerCharacter();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only blue and red ever carry a SpringJoint, since those are the bodies SetJoints adds them
    /// to. Unity's Destroy takes effect later in the frame, not at once.
    /// </summary>
    void RemoveJoints()
    {
        Destroy(playerBlue.GetComponent<SpringJoint>());
        Destroy(playerRed.GetComponent<SpringJoint>());
    }

    /// <summary>
    /// Reuses a joint that is already on the body or adds a new one, then configures both pairs the
    /// same way.
    /// </summary>
    void SetJoints()
    {
        SpringJoint tempSpring = playerBlue.gameObject.GetComponent<SpringJoint>();
        if (!tempSpring)
        {
            tempSpring = playerBlue.gameObject.AddComponent<SpringJoint>();
        }
        tempSpring.autoConfigureConnectedAnchor = false;
        // With automatic anchoring off, a zero connectedAnchor pins the joint to the connected
        // body's origin.
        tempSpring.connectedAnchor = Vector3.zero;
        tempSpring.spring = 0.1f;
        tempSpring.damper = 1f;
        // The spring applies no force within the 0.5 to 1 distance range and pulls weakly, with a
        // strength of 0.1, outside it.
        tempSpring.minDistance = 0.5f;
        tempSpring.maxDistance = 1f;
        tempSpring.connectedBody = playerGreen.GetComponent<Rigidbody>();

        tempSpring = playerRed.gameObject.GetComponent<SpringJoint>();
        if (!tempSpring)
        {
            tempSpring = playerRed.gameObject.AddComponent<SpringJoint>();
        }
        tempSpring.autoConfigureConnectedAnchor = false;
        tempSpring.connectedAnchor = Vector3.zero;
        tempSpring.spring = 0.1f;
        tempSpring.damper = 1f;
        tempSpring.minDistance = 0.5f;
        tempSpring.maxDistance = 1f;
        tempSpring.connectedBody = playerYellow.GetComponent<Rigidbody>();
    }
}
