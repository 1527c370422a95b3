/*
 * Builds a ControllerPacket for joystick id from mixed sources. A comes from joystick button 0,
 * while B, X, Y and the shoulder flags come from number-row keys. Both the left stick and the
 * d-pad read the 5th and 6th axes. The right stick, stick presses, triggers and pause are never
 * set and stay zero or false.
 */
using UnityEngine;

public static class PhilipsRemoteMapping
{

    public static ControllerPacket ReadInput(int id)
    {
        string name = (id + 1).ToString();
        
		ControllerPacket o;
        o = new ControllerPacket();

        o.butA = (Input.GetButton("joystick " + name + " button 0")) ? true : false;
        o.butB = (Input.GetKey(KeyCode.Alpha3)) ? true : false;
        o.butX = (Input.GetKey(KeyCode.Alpha1)) ? true : false;
        o.butY = (Input.GetKey(KeyCode.Alpha2)) ? true : false;

        o.leftTop = (Input.GetKey(KeyCode.Alpha7)) ? true : false;
        o.rightTop = (Input.GetKey(KeyCode.Alpha9)) ? true : false;
        
        o.leftStickX = Input.GetAxis(name + "_5th axis");
        o.leftStickY = Input.GetAxis(name + "_6th axis");

        // Reads the same axis as leftStickX. Beyond ±0.8 it also sets a direction flag, so a full
        // push drives both the stick and the d-pad.
        var temp1 = Input.GetAxis(name + "_5th axis");
        o.left = (temp1 < -0.8f) ? true : false;
        o.right = (temp1 > 0.8f) ? true : false;

        var temp2 = Input.GetAxis(name + "_6th axis");
        o.up = (temp2 < -0.8f) ? true : false;
        o.down = (temp2 > 0.8f) ? true : false;
		
		return o;

    }
}
