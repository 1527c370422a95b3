/*
 * Runs a single-player round that allows one revive. On the first death GameOver eases time to a
 * stop over one real second and raises RessurectQueryEvent, then waits for OnRessurectResult to
 * store the answer. Ressurect restores sound and time and revives the players; Die publishes the
 * score, fades out, moves into slow motion and ends the game. A later death skips the query and
 * goes straight to Die.
 */
using System.Collections;
using UnityEngine;

public class PlayerManagerSingle : PlayerManager
{
    RessurectState ressurection;

    /// <summary>
    /// This is set on the first revive, so every later death in this manager's lifetime skips the
    /// query.
    /// </summary>
    bool hasBeenResurected;

    public override void Start()
    {
        base.Start();
        numberOfPlayersTotal = 1;
    }

    protected override void OnRessurectResult(RessurectResultEvent e)
    {
        ressurection = e.state;
    }

    protected override IEnumerator GameOver()
    {
        audioMixer.SetFloat("PlayerVolume", -80f);

        EventManager.instance.Raise(new HidePauseEvent());

        if (!hasBeenResurected)
        {
            // The time scale equals the real seconds left until t, so it falls from 1 to near 0
            // over one real second and is 0.5 halfway through. unscaledTime is used because scaled
            // time would stall as the scale drops.
            float t = Time.unscaledTime+1; 

            while (t - Time.unscaledTime > 0)
            {
                Time.timeScale = t - Time.unscaledTime;
                yield return null;
            }
        
            EventManager.instance.Raise(new RessurectQueryEvent());
        }
        else
        {
            ressurection = RessurectState.Die;
        }

        // The field is not set to Waiting here, so the coroutine waits only if it already holds
        // Waiting; any other value decides the outcome at once.
        while (ressurection == RessurectState.Waiting) { yield return null; }

        if (ressurection == RessurectState.Ressurect)
        {
            hasBeenResurected = true;

            audioMixer.SetFloat("PlayerVolume", 0f);

            ReviveAllPlayers(true);

            while (Time.timeScale < 1f)
            {
                Time.timeScale += 0.01f;
                Time.fixedDeltaTime = Time.timeScale * 0.02f;
                yield return null;
            }
            Time.timeScale = 1f;
        }
        else if (ressurection == RessurectState.Die)
        {
            // Inform the game that the score has been updated
            EventManager.instance.Raise(new ScoreUpdateEvent(Score));
            scoreUpdated = true;

            // Fade to black
            SceneFadeInOut fade = FindObjectOfType<SceneFadeInOut>();
            fade.StartCoroutine(fade.FadeOut(2f));

            // Slow down time
            while (Time.timeScale < slowMotionSpeed)
            {
                Time.timeScale += 0.01f;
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
    }

    protected override void UpdateScore()
    {
        base.UpdateScore();
        counter.text = Score.ToString();
    }

}
