// While active, items (Score) or coins (Coin) count multiplier times.
public class MultiplierScoreCoin : Ability
{
    public enum ScoreOrCoin { Score, Coin }

    public ScoreOrCoin multiplies;
    public int multiplier;
    public PlayerManager manager;

    protected override void SetActive(bool active)
    {
        int value = active ? multiplier : 1;
        if (multiplies == ScoreOrCoin.Score)
            manager.scoreMultiplier = value;
        else
            manager.coinMultiplier = value;
    }
}
