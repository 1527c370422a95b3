/*
 * Fills a new ControllerPacket for joystick id using this pad's axis map. The left stick is on X
 * and Y, the right stick on the 4th and 5th axes, and the d-pad on the 6th and 7th. Triggers are
 * on the 9th and 10th axes, and pause is button 7.
 */
using UnityEngine;

public static class XBOX360Mapping {

	public static ControllerPacket ReadInput(int id)
	{
        // Unity numbers joysticks from 1, so id 0 reads "joystick 1" and axes prefixed "1_".
        string name = (id + 1).ToString();

        ControllerPacket o;
        o = new ControllerPacket();

        o.butA = (Input.GetButton("joystick " + name + " button 0")) ? true : false;
        o.butB = (Input.GetButton("joystick " + name + " button 1")) ? true : false;
        o.butX = (Input.GetButton("joystick " + name + " button 2")) ? true : false;
        o.butY = (Input.GetButton("joystick " + name + " button 3")) ? true : false;

        o.leftTop = (Input.GetButton("joystick " + name + " button 4")) ? true : false;
        o.rightTop = (Input.GetButton("joystick " + name + " button 5")) ? true : false;

        o.leftAsDown = (Input.GetButton("joystick " + name + " button 8")) ? true : false;
        o.rightAsDown = (Input.GetButton("joystick " + name + " button 9")) ? true : false;

        o.leftStickX = Input.GetAxis(name + "_X axis");
        o.leftStickY = Input.GetAxis(name + "_Y axis");

        o.rightStickX = Input.GetAxis(name + "_4th axis");
        o.rightStickY = Input.GetAxis(name + "_5th axis");

        var temp1 = Input.GetAxis(name + "_6th axis");
        // Any nonzero value sets exactly one flag. A 6th axis at 1 sets right, at -1 sets left,
        // and at 0 sets neither.
        o.left = (temp1 < 0f) ? true : false;
        o.right = (temp1 > 0f) ? true : false;

        var temp2 = Input.GetAxis(name + "_7th axis");
        // Positive 7th-axis values mean up.
        o.up = (temp2 > 0f) ? true : false;
        o.down = (temp2 < 0f) ? true : false;
        
        // Analog triggers, passed through as GetAxis returns them.
        o.leftTrigger = Input.GetAxis(name + "_9th axis");
        o.rightTrigger = Input.GetAxis(name + "_10th axis");

        o.pause = (Input.GetButton("joystick " + name + " button 7")) ? true : false;

        return o;

    }
}
