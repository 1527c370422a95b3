using UnityEngine;

// The Characters button: blinks while an unlocked character is still unplayed.
public class ButtonCharacters : MonoBehaviour
{
    void Start()
    {
        CheckNew();
    }

    public void CheckNew()
    {
        GetComponent<Animator>().SetBool("Blink", Singleton<DataManager>.Instance.HaveNewCharacter);
    }
}
