/*
 * Maps raw input to four players, each with a 0/1 press state and a viewport position.
 * PlayerFourInput, PlayerThreeInput and PlayerTwoInput divide the four screen quadrants from
 * GameInput among that many players and add a keyboard key per player. A key returns 1 for the
 * press but gives no position; positions come only from touches, and (-1, -1) means none.
 * InputMethodListener subscribes to input-method change events only while it is enabled.
 */
using UnityEngine;


public abstract class MultiplayerInput {
    public abstract int GetPlayerOne();
    public abstract int GetPlayerTwo();
    public abstract int GetPlayerThree();
    public abstract int GetPlayerFour();

    public abstract Vector2 GetPositionPlayerOne();
    public abstract Vector2 GetPositionPlayerTwo();
    public abstract Vector2 GetPositionPlayerThree();
    public abstract Vector2 GetPositionPlayerFour();
}

public class InputMethodListener : MonoBehaviour {

    /// <summary>
    /// Subscribes here and unsubscribes in OnDisable, so the handler is not called while the object
    /// is disabled.
    /// </summary>
    public void OnEnable() {
        EventManager.instance.AddListener<Floaties.Events.InputChangeEvent>(OnInputChange);
    }

    public void OnDisable() {
        EventManager.instance.RemoveListener<Floaties.Events.InputChangeEvent>(OnInputChange);
    }

    private void OnInputChange(Floaties.Events.InputChangeEvent e) {
        if (e.inputMethod == InputMethod.TOUCH) {
            
        }
    }
}

/// <summary>
/// One quadrant per player: top-left, bottom-left, top-right and bottom-right, with keys A, V, U
/// and L.
/// </summary>
public class PlayerFourInput : MultiplayerInput {

    public override int GetPlayerOne() {
        if (Input.GetKey(KeyCode.A)) {
            return 1;
        }

        return GameInput.Instance.input1.value;
    }

    public override int GetPlayerTwo() {
        if (Input.GetKey(KeyCode.V)) {
            return 1;
        }

        return GameInput.Instance.input2.value;
    }

    public override int GetPlayerThree() {
        if (Input.GetKey(KeyCode.U)) {
            return 1;
        }

        return GameInput.Instance.input3.value;
    }

    public override int GetPlayerFour() {
        if (Input.GetKey(KeyCode.L)) {
            return 1;
        }

        return GameInput.Instance.input4.value;
    }

    public override Vector2 GetPositionPlayerOne() {
        return GameInput.Instance.input1.position;
    }

    public override Vector2 GetPositionPlayerTwo() {
        return GameInput.Instance.input2.position;
    }

    public override Vector2 GetPositionPlayerThree() {
        return GameInput.Instance.input3.position;
    }

    public override Vector2 GetPositionPlayerFour() {
        return GameInput.Instance.input4.position;
    }
}

public class PlayerThreeInput : MultiplayerInput {
    
    /// <summary>
    /// Players one and two keep the left quadrants, and player three takes the whole right half.
    /// </summary>
    public override int GetPlayerOne() {
        if (Input.GetKey(KeyCode.A)) {
            return 1;
        }

        return GameInput.Instance.input1.value;
    }
    
    public override int GetPlayerTwo() {
        if (Input.GetKey(KeyCode.V)) {
            return 1;
        }
        
        return GameInput.Instance.input2.value;
    }
    
    public override int GetPlayerThree() {
        if (Input.GetKey(KeyCode.U)) {
            return 1;
        }
        
        // The clamp turns touches in both right quadrants (1 + 1 = 2) into a single press of 1.
        return Mathf.Clamp(GameInput.Instance.input3.value + GameInput.Instance.input4.value, 0, 1);
    }
    
    public override int GetPlayerFour() {
        return 0;
    }
    
    public override Vector2 GetPositionPlayerOne() {
        return GameInput.Instance.input1.position;
    }
    
    public override Vector2 GetPositionPlayerTwo() {
        return GameInput.Instance.input2.position;
    }
    
    /// <summary>
    /// Prefers the top-right touch when present (x above -1), and otherwise falls back to
    /// bottom-right, which may itself be (-1, -1).
    /// </summary>
    public override Vector2 GetPositionPlayerThree() {
        if (GameInput.Instance.input3.position.x > -1f) 
            return GameInput.Instance.input3.position;

        return GameInput.Instance.input4.position;
    }
    
    /// <summary>
    /// There is no fourth player in this layout, so this always reports no pointer.
    /// </summary>
    public override Vector2 GetPositionPlayerFour() {
        return new Vector2(-1f, -1f);
    }
}

/// <summary>
/// Splits the screen into halves. Players one and two both read the left half and key A; players
/// three and four both read the right half and key V.
/// </summary>
public class PlayerTwoInput : MultiplayerInput {

    public override int GetPlayerOne() {
        if (Input.GetKey(KeyCode.A)) {
            return 1;
        }

        // The clamp keeps two left-half touches at 1 rather than 2.
        return Mathf.Clamp(GameInput.Instance.input1.value + GameInput.Instance.input2.value, 0, 1);
    }

    public override int GetPlayerTwo() {
        if (Input.GetKey(KeyCode.A)) {
            return 1;
        }

        return Mathf.Clamp(GameInput.Instance.input1.value + GameInput.Instance.input2.value, 0, 1);
    }

    public override int GetPlayerThree() {
        if (Input.GetKey(KeyCode.V)) {
            return 1;
        }

        return Mathf.Clamp(GameInput.Instance.input3.value + GameInput.Instance.input4.value, 0, 1);
    }

    public override int GetPlayerFour() {
        if (Input.GetKey(KeyCode.V)) {
            return 1;
        }

        return Mathf.Clamp(GameInput.Instance.input3.value + GameInput.Instance.input4.value, 0, 1);
    }
    
    public override Vector2 GetPositionPlayerOne() {
        if (GameInput.Instance.input1.position.x > -1f) 
            return GameInput.Instance.input1.position;

        return GameInput.Instance.input2.position;
    }
    
    /// <summary>
    /// Uses the right-hand quadrants, preferring top over bottom as in GetPositionPlayerOne.
    /// </summary>
    public override Vector2 GetPositionPlayerTwo() {
        if (GameInput.Instance.input3.position.x > -1f) 
            return GameInput.Instance.input3.position;

        return GameInput.Instance.input4.position;
    }
    
    public override Vector2 GetPositionPlayerThree() {
        return new Vector2(-1f, -1f);
    }
    
    public override Vector2 GetPositionPlayerFour() {
        return new Vector2(-1f, -1f);
    }
}
