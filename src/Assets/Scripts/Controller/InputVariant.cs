/*
 * Tracks which input method the player used most recently: touch, mouse and keyboard, or
 * controller. Each OnGUI call checks for activity from the other two methods and, on a switch,
 * updates the shared state, raises an InputChangeEvent through EventManager and logs the change.
 * Other code reads the current method through GetInputVariant.
 */
using UnityEngine;

public class InputVariant : MonoBehaviour 
{
    /// <summary>
    /// Static, so every instance and GetInputVariant share one value. It starts as TOUCH, so no
    /// event fires until keyboard, mouse or controller use is first seen.
    /// </summary>
    static private InputMethod m_State = InputMethod.TOUCH;

    void OnGUI()
    {
        // Only changes away from the current method are tested, so continued use of the same
        // method raises nothing. Touch is checked first when leaving keyboard or controller, and
        // mouse/keyboard before controller when leaving touch.
        switch (m_State)
        {
            case InputMethod.MOUSEKEYBOARD:         //Was Mouse / Keyboard
                if (isTouch())
                {
                    m_State = InputMethod.TOUCH;
                    EventManager.instance.Raise(new Floaties.Events.InputChangeEvent(m_State));
                    Debug.Log("keyboard -> touch");
                }
                else if (isControlerInput())
                {
                    m_State = InputMethod.CONTROLLER;
                    EventManager.instance.Raise(new Floaties.Events.InputChangeEvent(m_State));
                    Debug.Log("keyboard -> controller");
                }

                break; 
            
            case InputMethod.CONTROLLER:         //Was Controller
                if (isTouch())
                {
                    m_State = InputMethod.TOUCH;
                    EventManager.instance.Raise(new Floaties.Events.InputChangeEvent(m_State));
                    Debug.Log("controller -> touch");
                }
                else if (isMouseKeyboard())
                {
                    m_State = InputMethod.MOUSEKEYBOARD;
                    EventManager.instance.Raise(new Floaties.Events.InputChangeEvent(m_State));
                    Debug.Log("controller -> keyboard");
                }

                break;

            case InputMethod.TOUCH:           //Was Touch
                if (isMouseKeyboard())
                {
                    m_State = InputMethod.MOUSEKEYBOARD;
                    EventManager.instance.Raise(new Floaties.Events.InputChangeEvent(m_State));
                    Debug.Log("touch -> keyboard");
                }
                else if (isControlerInput())
                {
                    m_State = InputMethod.CONTROLLER;
                    EventManager.instance.Raise(new Floaties.Events.InputChangeEvent(m_State));
                    Debug.Log("touch -> controller");
                }
                break;
        }
    }

    static public InputMethod GetInputVariant()
    {
        return m_State;
    }

    /// <summary>
    /// Reads Event.current, so it only gives a meaningful answer during OnGUI. Any key event except
    /// Escape counts. Left mouse button or mouse movement counts only when no touches are active,
    /// so mouse input reported while fingers are down is ignored.
    /// </summary>
    bool isMouseKeyboard() 
    {
        if (Event.current.isKey && Event.current.keyCode != KeyCode.Escape)
        {
            return true;
        }
        else if (Input.touchCount == 0)
        {
            if (Input.GetMouseButton(0))
            {
                return true;
            }
            else if (Input.GetAxis("Mouse X") != 0f || Input.GetAxis("Mouse Y") != 0f) 
            {
                return true;
            }
        }

        return false;
    }

    bool isTouch()
    {
        return (Input.touchCount > 0);
    }

    bool isControlerInput()
    {
        // Delegates to the shared PadController's anyKeyDown.
        return Singleton<PadController>.Instance.anyKeyDown();
    }
}
