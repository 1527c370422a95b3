// While active, obstacles move percentSlower percent slower.
public class ObstacleSlower : Ability
{
    public int percentSlower;

    protected override void SetActive(bool active)
    {
        EventManager.instance.Raise(new ObstacleSpeedEvent(active ? 100 - percentSlower : 100));
    }
}
