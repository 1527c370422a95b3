/*
 * Lets one player step through the unlocked characters with up and down buttons, showing only the
 * selected model. Awake instantiates a child for each unlocked entry of MainController's character
 * list, named after its prefab. Start activates the child whose name equals this player's entry in
 * Config.playerPrefabs. Up and Down move currentID by one, write the new prefab name back to that
 * entry, and for player 0 only pass the character ID to CharacterMultiplayerUI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterMultiselector : MonoBehaviour
{
    public int updatingPlayer;
    public Button ButtonUp;
    public Button ButtonDown;

    private int currentID;
    private CharacterMultiplayerUI uiInfo;

    private List<GameObject> createdCharacters = new List<GameObject>();
    /// <summary>
    /// This list runs parallel to createdCharacters. Entry i holds the ID of created character i,
    /// which differs from i once a locked character has been skipped.
    /// </summary>
    private List<int> createdCharactersIDs = new List<int>();

    private void Awake()
    {
        for (int i = 0; i < MainController.instance.characterList.Count; i++)
        {
            CreateCharacter(i);
        }
        uiInfo = FindObjectOfType<CharacterMultiplayerUI>();
    }

    private void Start()
    {
        for(int i=0; i<createdCharacters.Count; i++)
        {
            if(Config.playerPrefabs[updatingPlayer] == createdCharacters[i].name)
            {
                createdCharacters[i].SetActive(true);
                // currentID indexes the unlocked list, not the full character list. If no name
                // matches, it stays 0 and every model stays hidden.
                currentID = i;
                if(updatingPlayer == 0)
                    uiInfo.UpdateID( createdCharactersIDs[currentID] );
            }
            else
            {
                createdCharacters[i].SetActive(false);
            }
        }
        // Disabling a button at either end keeps Up and Down from stepping outside the list.
        ButtonUp.interactable = currentID > 0;
        ButtonDown.interactable = currentID < createdCharacters.Count-1;
    }

    private void CreateCharacter(int index)
    {
        if(Singleton<DataManager>.Instance.getCharactersData(index).unlocked)
        {
            GameObject character = Instantiate(Resources.Load("Characters/" + MainController.instance.characterList[index].Prefab)) as GameObject;
            character.name = MainController.instance.characterList[index].Prefab;
            character.transform.SetParent(transform, false);
            character.transform.localPosition = Vector3.zero;
            createdCharacters.Add(character);
            createdCharactersIDs.Add(MainController.instance.characterList[index].ID);
        }
    }


    public void Up()
    {
        if(currentID > 0)
        {
            createdCharacters[currentID].SetActive(false);
            currentID--;
            createdCharacters[currentID].SetActive(true);
            Config.playerPrefabs[updatingPlayer] = createdCharacters[currentID].name;
            if(updatingPlayer == 0)
                uiInfo.UpdateID( createdCharactersIDs[currentID] );

            ButtonUp.interactable = currentID > 0;
            ButtonDown.interactable = true;
        }
    }

    public void Down()
    {
        if(currentID < createdCharacters.Count-1)
        {
            createdCharacters[currentID].SetActive(false);
            currentID++;
            createdCharacters[currentID].SetActive(true);
            Config.playerPrefabs[updatingPlayer] = createdCharacters[currentID].name;
            if(updatingPlayer == 0)
                uiInfo.UpdateID( createdCharactersIDs[currentID] );

            ButtonUp.interactable = true;
            ButtonDown.interactable = currentID < createdCharacters.Count-1;
        }
    }
}
