// One row of the character list.
public class CharacterInfo
{
    public int ID;
    public string Name;
    public string Prefab;
    public string Environment;
    public string CollectedItem;
    public int Rarity;
    public int AbilityID;

    /// <summary>
    /// Arguments fill the fields in declared order; collecting fills CollectedItem, which is kept
    /// as text rather than as an ItemType.
    /// </summary>
    public CharacterInfo(int id, string name, string prefab, string environment, string collecting, int rarity, int ability)
    {
        ID = id;
        Name = name;
        Prefab = prefab;
        Environment = environment;
        CollectedItem = collecting;
        Rarity = rarity;
        AbilityID = ability;
    }
}
