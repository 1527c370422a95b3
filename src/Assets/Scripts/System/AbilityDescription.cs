/// <summary>
/// Plain data: an ability's category, upgrade kind and three float values.
/// </summary>
public class AbilityDescription
{
    public AbilityCategory category;
    public AbilityUpgrading upgrading;
    public float duration;
    public float triggerAmount;
    public float effect;
}
