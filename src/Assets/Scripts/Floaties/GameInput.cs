/*
 * Singleton that reads input each frame into public fields for other scripts. "input" is one
 * combined button: the left mouse button (when not over selected UI) or the Submit button. Its
 * down and up edges come from comparing it with the previous frame. input1 to input4 hold touches
 * split by screen quadrant in viewport space. In every field, value 1 means pressed, and position
 * (-1, -1) means no pointer this frame.
 */
using UnityEngine;


public class GameInput : Singleton<GameInput> {
    /// <summary>
    /// Press state plus viewport position. The operators compare only value, while Equals also
    /// compares position, so == and Equals can disagree for the same pair.
    /// </summary>
    public struct AbstractInput {
        public int value;
        public bool inputDown;
        public bool inputUp;
        public Vector2 position;

        public AbstractInput(int v, bool d, bool u, Vector2 p) {
            value = v;
            inputDown = d;
            inputUp = u;
            position = p;
        }

        public override bool Equals(System.Object o) {
            if (o == null) {
                return false;
            }

            return ((AbstractInput) o).value == value && ((AbstractInput) o).position == position;
        }

        public override int GetHashCode() {
            // Builds the hash from the same two fields Equals uses, so values that are equal by
            // Equals hash alike.
            int hash = 23;
            hash = hash * 37 + value.GetHashCode();
            hash = hash * 37 + position.GetHashCode();
            return hash;
        }

        public static bool operator ==(AbstractInput first, AbstractInput second) {
            return first.value == second.value;
        }

        public static bool operator !=(AbstractInput first, AbstractInput second) {
            return first.value != second.value;
        }

        public static bool operator >(AbstractInput first, AbstractInput second) {
            return first.value > second.value;
        }

        public static bool operator <(AbstractInput first, AbstractInput second) {
            return first.value < second.value;
        }

        public static bool operator >=(AbstractInput first, AbstractInput second) {
            return first.value >= second.value;
        }

        public static bool operator <=(AbstractInput first, AbstractInput second) {
            return first.value <= second.value;
        }

        public static bool operator >(AbstractInput a, int v) {
            return a.value > v;
        }

        public static bool operator <(AbstractInput a, int v) {
            return a.value < v;
        }
    }

    public AbstractInput input;

    public AbstractInput input1;
    public AbstractInput input2;
    public AbstractInput input3;
    public AbstractInput input4;

    private AbstractInput prevInput;

    void Update() {
        // Copies last frame's state before the reset below; the edge tests further down depend on
        // that copy.
        prevInput = input;
        input.value = 0;
        input.position = new Vector2(-1f, -1f);

        if (Input.GetMouseButton(0) && !IsPointerOverGameObject(-1)) {
            input.value = 1;
            // Without a main camera the position is (0, 0), not the (-1, -1) used for no input.
            input.position = Camera.main != null ? Camera.main.ScreenToViewportPoint(Input.mousePosition) : Vector3.zero;
        }

        // Submit sets the press but leaves position at (-1, -1).
        if (Input.GetButton("Submit")) {
            input.value = 1;
        }

        // Value only goes between 0 and 1, so down is true only on a 0 to 1 change and up only on
        // a 1 to 0 change.
        input.inputDown = prevInput < input;
        input.inputUp = prevInput > input;

        GetQuadInput();
    }

    private void GetQuadInput() {
        input1.value = 0;
        input2.value = 0;
        input3.value = 0;
        input4.value = 0;

        input1.position = new Vector2(-1f, -1f);
        input2.position = new Vector2(-1f, -1f);
        input3.position = new Vector2(-1f, -1f);
        input4.position = new Vector2(-1f, -1f);

        // Viewport y grows upward. input1 is top-left, input2 bottom-left, input3 top-right and
        // input4 bottom-right. A touch exactly on x = 0.5 counts as left and one on y = 0.5 counts
        // as bottom, so (0.5, 0.7) lands in input1. When several touches share a quadrant, the
        // last one sets its position.
        if (Input.touchCount > 0) {
            for (var i = 0; i < Input.touchCount; i++) {
                if (!IsPointerOverGameObject(Input.GetTouch(i).fingerId)) {
                    // Without a main camera every touch maps to (0, 0), which lands in input2.
                    Vector3 t = Camera.main!=null? Camera.main.ScreenToViewportPoint(Input.GetTouch(i).position): Vector3.zero;

                    if (t.x <= .5f && t.y > .5f) {
                        input1.value = 1;
                        input1.position = t;
                    }

                    if (t.x <= .5f && t.y <= .5f) {
                        input2.value = 1;
                        input2.position = t;
                    }

                    if (t.x > .5f && t.y > .5f) {
                        input3.value = 1;
                        input3.position = t;
                    }

                    if (t.x > .5f && t.y <= .5f) {
                        input4.value = 1;
                        input4.position = t;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the pointer is over an EventSystem object and something is currently
    /// selected. It returns false when there is no EventSystem. Update passes -1, Unity's id for
    /// the mouse pointer.
    /// </summary>
    private bool IsPointerOverGameObject(int fingerId) {
        UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
        
        if (eventSystem)
            return eventSystem.IsPointerOverGameObject(fingerId) && 
                   eventSystem.currentSelectedGameObject != null;
        
        return false;
    }
}
