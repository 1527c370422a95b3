/*
 * Fills a panel of text fields once, in Start, from one of four statistics records chosen by span
 * and game mode; the values are not refreshed afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Statistics : MonoBehaviour
{
    public enum Span { Daily, AllTime }

    public Span span;
    public GameDomain mode;
    public Text bestScore;
    public Text gamesPlayed;
    public Text averageScore;
    public Text clonesCrashed;
    public Text itemsCollected;
    public Text questsCompleted;

    /// <summary>
    /// Holds the record chosen in Start. The quests field is filled only in Singleplayer, so in
    /// other modes it keeps its existing text.
    /// </summary>
    DataManager.Statistics stats;

    void Start()
    {
        //Set objects according to user statistics
        if (span == Span.Daily)
        {
            // Any mode other than Singleplayer reads the multiplayer record, so Daily with such a
            // mode shows statsMultiplayerDaily.
            if (mode == GameDomain.Singleplayer)
                stats = Singleton<DataManager>.Instance.statsSingleplayerDaily;
            else
                stats = Singleton<DataManager>.Instance.statsMultiplayerDaily;
        }
        else
        {
            if (mode == GameDomain.Singleplayer)
                stats = Singleton<DataManager>.Instance.statsSingleplayer;
            else
                stats = Singleton<DataManager>.Instance.statsMultiplayer;
        }

        //Best Score
        bestScore.text = stats.bestScore.ToString();

        //Games Played
        gamesPlayed.text = stats.gamesPlayed.ToString();

        //Average score Score
        averageScore.text = stats.averageScore.ToString();

        //Clones
        clonesCrashed.text = stats.clonesCrashed.ToString();

        //Items Score
        itemsCollected.text = stats.itemsCollected.ToString();

        //Challenges Completed
        if (mode == GameDomain.Singleplayer)
            questsCompleted.text = stats.questsCompleted.ToString();
    }
}
