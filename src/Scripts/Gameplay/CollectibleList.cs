/*
 * Maps item types to collectible prefabs and hands out the two flag prefabs alternately. hasFlags
 * is true only when both flag types are mapped and the game runs in Singleplayer.
 */
using System;
using UnityEngine;

public class CollectibleList : MonoBehaviour
{
    #region Instance
    public static CollectibleList Instance = null;
    #endregion

    [Serializable]
    public class ItemTypePrefab : LinkedLists<ItemType, Collectible>
    { }

    public ItemTypePrefab typePrefab;


    bool UKorEUSwitch;
    public bool hasFlags
    {
        get
        {
            return typePrefab.indexer.Contains(ItemType.FlagEU) && typePrefab.indexer.Contains(ItemType.FlagUK) && Config.mode == GameDomain.Singleplayer;
        }
    }
    
    public Collectible GetFlag()
    {
        // Toggles before reading, so the first call returns FlagUK, the next FlagEU, and so on.
        UKorEUSwitch = !UKorEUSwitch;
        return typePrefab[UKorEUSwitch ? ItemType.FlagUK : ItemType.FlagEU];
    }
}
