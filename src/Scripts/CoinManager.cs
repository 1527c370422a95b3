/*
 * Holds the coin balance and shows it in a UI text. Awake loads the balance from DataManager. Each
 * add or subtract changes the balance, writes it back to DataManager and starts a coroutine that
 * counts the display from the old value to the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CoinManager : Singleton<CoinManager>
{
    public Text display;
    /// <summary>
    /// Static, so every CoinManager instance shares this value. CurrentBalance reads and writes it.
    /// </summary>
    static int balance;

    public int CurrentBalance
    {
        get 
        {
            return balance;
        }
        set
        {
            balance = value;
        }
    }

    override public void Awake()
    {
        base.Awake(); //Super
        CurrentBalance = DataManager.Instance.balance;
        display.text = CurrentBalance.ToString();
    }

    public void SubstractAmount(int amount)
    {
        CurrentBalance = CurrentBalance - amount;
        StartCoroutine(BalanceDisplayCount(CurrentBalance + amount, CurrentBalance));
        DataManager.Instance.balance = CurrentBalance;
    }

    public void AddAmount(int amount)
    {
        CurrentBalance = CurrentBalance + amount;
        StartCoroutine(BalanceDisplayCount(CurrentBalance - amount, CurrentBalance));
        DataManager.Instance.balance = CurrentBalance;
    }

    /// <summary>
    /// Steps the text one unit at a time over about half a second scaled by timeScale. For example,
    /// from 10 to 15 with timeScale 1 waits 0.5 / 5 = 0.1 s per step and shows 11 to 15. When the
    /// values are equal, no steps run.
    /// </summary>
    IEnumerator BalanceDisplayCount(int from, int to)
    {
        if (from < to)
        {
            WaitForSeconds wait = new WaitForSeconds(UnityEngine.Time.timeScale * 0.5f / (to - from));
            for (int i = from + 1; i <= to; i++)
            {
                this.display.text = i.ToString();
                yield return wait;
            }
        }
        else
        {
            WaitForSeconds wait = new WaitForSeconds(UnityEngine.Time.timeScale * 0.5f / (from - to));
            for (int i = from - 1; i >= to; i--)
            {
                this.display.text = i.ToString();
                yield return wait;
            }
        }
    }

}
