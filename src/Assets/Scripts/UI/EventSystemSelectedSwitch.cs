using UnityEngine;
using UnityEngine.EventSystems;

// Sits on the EventSystem: selects an object and can go back to the previous selection.
public class EventSystemSelectedSwitch : MonoBehaviour
{
    GameObject previous;

    public void SwitchTo(GameObject selected)
    {
        previous = EventSystem.current.currentSelectedGameObject;
        EventSystem.current.SetSelectedGameObject(selected);
    }

    public void Revert()
    {
        EventSystem.current.SetSelectedGameObject(previous);
    }
}
