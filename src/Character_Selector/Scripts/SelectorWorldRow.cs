/*
 * Fills one row of selector slots with the characters whose Environment equals worldName, in list
 * order. Start calls CreateCharacter for each character in MainController's list. Each match is
 * loaded from Resources into the next free slot and styled as locked (locked materials, the slot's
 * third child shown) or unlocked (stars, a blink if never played, selection if current). Leftover
 * slots are disabled. Each model is named after its index so CharacterSelector can recover it
 * later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectorWorldRow : MonoBehaviour
{
    public RectTransform[] slots;

    /// <summary>
    /// Index of the next free slot, which is also the number of slots filled so far; Start pushes
    /// it up to slots.Length while disabling the rest.
    /// </summary>
    private int fillingNr;

    public GameObject questionMark;

    public Material materialUnlocked;
    public Material materialLocked;

    public string worldName = "Land#Name";

    void Start()
    {

        for (int i = 0; i < MainController.instance.characterList.Count; i++)
        {
            // CreateCharacter uses this ID as its index into characterList and as its DataManager
            // key.
            CreateCharacter(MainController.instance.characterList[i].ID);
        }

        // Disable slots that don't have a character in it
        while (fillingNr < slots.Length)
        {
            slots[fillingNr].gameObject.SetActive(false);
            fillingNr++;
        }
    }

    private void CreateCharacter(int index)
    {
        if (MainController.instance.GetCharacterFromList(index).Environment.Equals(worldName))
        {
            // Matching characters beyond the number of slots are dropped without being created.
            if (fillingNr >= slots.Length)
                return;
            
            GameObject go = Instantiate(Resources.Load("Characters/" + MainController.instance.characterList[index].Prefab)) as GameObject;
            // CharacterSelector.Open parses this name back into the index, and OnPurchaseSuccess
            // finds the model by it with GameObject.Find.
            go.name = index.ToString();

            go.transform.SetParent(slots[fillingNr], false);
            // A z of -100 sets the model in front of the slot; CharacterSelector restores the same
            // offset whenever it moves the model.
            go.transform.localPosition = new Vector3(0f, 0f, -100f);
            go.transform.localScale = go.transform.localScale * 120f;
            // A yaw of 215 degrees is the row's idle facing, and CharacterSelector.Close turns
            // models back to it.
            go.transform.localRotation = Quaternion.Euler(go.transform.localRotation.eulerAngles.x, 215f, go.transform.localRotation.eulerAngles.z);

            if (!Singleton<DataManager>.Instance.getCharactersData(index).unlocked)
            {
                DisableCharacter(go);
                // Locked slots hide their first two children and show the third, so this depends
                // on the child order in the slot prefab.
                slots[fillingNr].GetChild(0).gameObject.SetActive(false);
                slots[fillingNr].GetChild(1).gameObject.SetActive(false);
                slots[fillingNr].GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                slots[fillingNr].GetComponentInChildren<PlayerStars>().SetStars(Singleton<DataManager>.Instance.getCharactersData(index).level);

                // The Blink state started here is what CharacterSelector.Open detects and replays
                // on Close.
                if(Singleton<DataManager>.Instance.getCharactersData(index).gamesPlayed == 0)
                {
                    slots[fillingNr].GetComponent<Animator>().SetTrigger("Blink");
                }
                if (MainController.instance.currentCharacter.ID == MainController.instance.GetCharacterFromList(index).ID)
                {
                    EventSystem.current.SetSelectedGameObject(slots[fillingNr].gameObject);
                }
            }

            // Only a matching character advances this, so locked and unlocked characters each use
            // one slot.
            fillingNr++;

            // The crown appears only when questsDone is exactly 15.
            if (Singleton<DataManager>.Instance.getCharactersData(index).questsDone == 15)
            {
                go.GetComponent<Character>().crown.SetActive(true);
            }
        }
    }

    void DisableCharacter(GameObject character)
    {
        var renderers = character.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            var materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                // Every material slot is replaced and the array keeps its length, so each sub-mesh
                // of the renderer uses materialLocked.
                materials[j] = materialLocked;
            }
            renderers[i].sharedMaterials = materials;
        }
    }
}
