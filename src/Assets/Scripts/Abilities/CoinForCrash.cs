// While active, every lost flock member pays amountOfCoins.
public class CoinForCrash : Ability
{
    public int amountOfCoins;

    bool active;

    protected override void OnEnable()
    {
        // Without the base call the power-up counter never subscribes and the ability never turns
        // on.
        base.OnEnable();
        EventManager.instance.AddListener<LifeLostEvent>(OnLifeLost);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.instance.RemoveListener<LifeLostEvent>(OnLifeLost);
    }

    void OnLifeLost(LifeLostEvent e)
    {
        // Each LifeLostEvent pays once, whatever its position or colour; outside the active window
        // nothing is paid.
        if (active)
            Singleton<CoinManager>.Instance.AddAmount(amountOfCoins);
    }

    protected override void SetActive(bool active)
    {
        this.active = active;
    }
}
