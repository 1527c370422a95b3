/*
 * Reads up to four game controllers each frame and exposes their buttons and sticks through one
 * common packet type. Start and Update fetch the joystick names from Unity. For each slot they
 * pick a mapping class by matching the name against the table built in the constructor, and store
 * the resulting packet. Update first saves the previous frame's packets, so press and release
 * checks can compare the two. Queries come in per-slot forms and all-pad forms that loop over the
 * active slots. Start must run before KnownPad or any query, since it creates the arrays and the
 * name list they read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PadController : Singleton<PadController>
{
    /// <summary>
    /// Number of slots read this frame: the joystick name count capped at mMAXCONTROLLERS. The
    /// all-pad queries loop only over these slots.
    /// </summary>
    private int mActivePadCount;
    /// <summary>
    /// Current packet per slot, indexed by the same position as Unity's joystick name list. Start
    /// sizes it to mMAXCONTROLLERS.
    /// </summary>
    private ControllerPacket[] mPadData;
    /// <summary>
    /// Packets from the previous Update, compared against mPadData to detect press and release
    /// edges.
    /// </summary>
    private ControllerPacket[] mPadDataOld;
    private string[] mConnectedPadNames;
    /// <summary>
    /// Every non-empty joystick name seen since startup, without duplicates. PadCount uses it to
    /// tell whether any real name has ever appeared.
    /// </summary>
    private List<string> mPadNameHistory;

    /// <summary>
    /// Name fragments searched for inside Unity's joystick names. Blank holds the empty string,
    /// which is matched by equality rather than by Contains.
    /// </summary>
    private Dictionary<ControllerDescription, string> mPADS;

    /// <summary>
    /// Values of mPADS as a list, filled in Start and read by KnownPad.
    /// </summary>
    private List<string> mPADSnameValues;

    /// <summary>
    /// The table is filled here so it exists before Start and Update use it for their name lookups.
    /// </summary>
    public PadController()
    {
        mPadNameHistory = new List<string>();
        mPADS = new Dictionary<ControllerDescription, string>()
        {
            {ControllerDescription.NvidiaController, "NVIDIA Corporation NVIDIA Controller v01"},
            {ControllerDescription.LogitechF710, "Controller (Wireless Gamepad F710}"},
            {ControllerDescription.LogitechRumblePad, "Logitech Cordless RumblePad"},
            {ControllerDescription.XBOXOne, "XBOX One"},
            { ControllerDescription.XBOXGeneric, "X-Box pad" },
            {ControllerDescription.XBOX360, "XBOX 360 For Windows"},
            {ControllerDescription.Afterglow, "Afterglow Gamepad for Xbox 360"},
            {ControllerDescription.NykoPlaypad, "NYKO PLAYPAD"},	
            {ControllerDescription.NykoPlaypadPro, "NYKO PLAYPAD PRO"},
            {ControllerDescription.NykoCygnus, "NYKO CYGNUS CONTROLLER"},
            {ControllerDescription.AndroidTV, "Gamepad"},
            {ControllerDescription.RazerServal, "Razer Serval"},
            {ControllerDescription.Blank, String.Empty }
        };
    }

    /// <summary>
    /// Fixed number of slots. Any id passed to the per-slot queries must be below this, or the
    /// array access throws.
    /// </summary>
    static int mMAXCONTROLLERS = 4;
    static string mVersion = "0.03";

    /// <summary>
    /// Until some non-empty name has been recorded, every entry counts, so names of "" and "" give
    /// 2. Once the history has a name, only non-empty entries count, so "" and "XBOX 360 For
    /// Windows" give 1.
    /// </summary>
    public int PadCount()
    {
        // HACK: NVIDIA shield sends steam big picture controller events at startup
        return mPadNameHistory.Count > 0 ? mConnectedPadNames.Count(x => !String.IsNullOrEmpty(x)) : mConnectedPadNames.Length;
    }

    public bool KnownPad(int id)
    {
        // HACK: Because of the background input, where there is always a name but no actual controller
        bool c = false;
        // Empty values are skipped because every string contains the empty string. Without the
        // skip, the Blank entry would mark every pad as known. The id must index into the current
        // name array.
        for (int i = 0; i < mPADSnameValues.Count; i++)
        {
            if (mPADSnameValues[i] != String.Empty && mConnectedPadNames[id].Contains(mPADSnameValues[i]))
            {
                c = true;
                break;
            }
        }

        return c;
    }

	/// <summary>
	/// Called after each refresh of mConnectedPadNames. The list only grows, so a pad that later
	/// disconnects still counts as seen.
	/// </summary>
	private void GetNamesToHistory()
	{
        for (int i = 0; i < mConnectedPadNames.Length; i++)
        {
            // Only non-empty names are stored, so a non-empty history always means a real
            // controller name was reported.
            if (!String.IsNullOrEmpty(mConnectedPadNames[i]) && !mPadNameHistory.Contains(mConnectedPadNames[i]))
            {
                mPadNameHistory.Add(mConnectedPadNames[i]);
            }
        }
    }

	public void Start ()
	{
        // Must be filled before KnownPad is called.
        mPADSnameValues = mPADS.Values.ToList();

        mPadData = new ControllerPacket[mMAXCONTROLLERS];
		mPadDataOld = new ControllerPacket[mMAXCONTROLLERS];
		// Every slot gets a packet even when no pad is connected, so the queries and the copy
		// loops always find an object.
		for (int i = 0; i < mMAXCONTROLLERS; i++)
		{
			mPadData[i] = new ControllerPacket();
			mPadDataOld[i] = new ControllerPacket();
		}
		// The array may hold more than four entries, and an entry may be an empty string; both
		// cases are handled below.
		mConnectedPadNames = Input.GetJoystickNames ();
        GetNamesToHistory();

        // Names beyond the fourth are ignored. With five names, only slots 0 to 3 are read.
        mActivePadCount = Mathf.Min(mConnectedPadNames.Length, mMAXCONTROLLERS);

        // The order of these tests matters because they match substrings. NYKO PLAYPAD PRO must be
        // tried before NYKO PLAYPAD. Afterglow and F710 must come before the bare "Gamepad"
        // fragment that their names also contain. The first match wins.
        for (int i = 0; i < mActivePadCount; i++)
        {
            if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NvidiaController]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.LogitechF710]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.XBOX360]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.Afterglow]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NykoPlaypadPro]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NykoPlaypad]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.AndroidTV]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.RazerServal]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NykoCygnus]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i); // Pausa ei toimi. Se on mappien ulkopuolella
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.XBOXOne]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i); //Windowsissa
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.XBOXGeneric]))
            {
                mPadData[i] = XBOXGenericMapping.ReadInput(i); //Androidissa
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.LogitechRumblePad]))
            {
                mPadData[i] = RumblePadMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i] == mPADS[ControllerDescription.Blank]) 
            {
                mPadData[i] = PhilipsRemoteMapping.ReadInput(i);
            }
            else //Unknown
            {
                // A name matching no fragment is read with the generic mapping and then passes
                // through filterAnalogs. This is the only branch that applies a dead zone.
                mPadData[i] = XBOXGenericMapping.ReadInput(i);
                filterAnalogs(i);
            }
        }

        // Seeds the previous-frame packets with the startup readings, for all four slots. A button
        // already held at Start therefore does not count as pressed before the first Update.
        for (int j = 0; j < mMAXCONTROLLERS; j++)
        {
            mPadDataOld[j] = mPadData[j].Copy();
        }
    }

	/// <summary>
	/// The copy must come before new input is read. It turns last frame's packets into mPadDataOld,
	/// which makes isPressed and isReleased fire for exactly one frame per change.
	/// </summary>
	public void Update ()
	{    
        for (int j = 0; j < mMAXCONTROLLERS; j++)
        {
            mPadDataOld[j] = mPadData[j].Copy();
        }

        // Names are fetched again every frame, so plugging or unplugging a pad changes which
        // mapping a slot uses on the next Update.
        mConnectedPadNames = Input.GetJoystickNames();
        GetNamesToHistory();

        mActivePadCount = Mathf.Min(mConnectedPadNames.Length, mMAXCONTROLLERS);
        // Slots at or above mActivePadCount are not re-read and keep their last packet. The
        // all-pad queries skip them, but the per-slot queries still return that packet.
        for (int i = 0; i < mActivePadCount; i++)
        {
            if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NvidiaController]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.LogitechF710]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.XBOX360]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.Afterglow]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NykoPlaypadPro]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NykoPlaypad]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.AndroidTV]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.RazerServal]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.NykoCygnus]))
            {
                mPadData[i] = ShieldPadControllerMapping.ReadInput(i);//Pausa ei toimi. Se on mappien ulkopuolella
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.XBOXOne]))
            {
                mPadData[i] = XBOX360Mapping.ReadInput(i); //Windowsissa
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.XBOXGeneric]))
            {
                mPadData[i] = XBOXGenericMapping.ReadInput(i); //Androidissa
            }
            else if (mConnectedPadNames[i].Contains(mPADS[ControllerDescription.LogitechRumblePad]))
            {
                mPadData[i] = RumblePadMapping.ReadInput(i);
            }
            else if (mConnectedPadNames[i] == mPADS[ControllerDescription.Blank])
            {
                mPadData[i] = PhilipsRemoteMapping.ReadInput(i); 
            } 
            else //Unknown
            {
                mPadData[i] = XBOXGenericMapping.ReadInput(i);
                filterAnalogs(i);
            }
            
        }
    }

    /// <summary>
    /// Dead zone of 0.2 on both sticks of one slot, applied in place after the packet is read. A
    /// value of 0.15 becomes 0, while -0.25 stays -0.25. Triggers are left unchanged.
    /// </summary>
    private void filterAnalogs(int id)
    {
        float c = 0.2f;
        if (Mathf.Abs(mPadData[id].leftStickX) < c)
        {
            mPadData[id].leftStickX = 0;
        }
        if (Mathf.Abs(mPadData[id].leftStickY) < c)
        {
            mPadData[id].leftStickY = 0;
        }
        if (Mathf.Abs(mPadData[id].rightStickX) < c)
        {
            mPadData[id].rightStickX = 0;
        }
        if (Mathf.Abs(mPadData[id].rightStickY) < c)
        {
            mPadData[id].rightStickY = 0;
        }
    }

    /// <summary>
    /// Builds a two-line text of one slot's mapped state. Each button appears as 1 or 0, followed
    /// by each analog value, all read through isDown and getAnalog so the text shows what game code
    /// sees.
    /// </summary>
    string DebugPadData(int id)
    {
        string c = " ";
        c += "X:" + (isDown(id, ControllerButtons.BUTX) ? "1" : "0");
        c += " Y:" + (isDown(id, ControllerButtons.BUTY) ? "1" : "0");
        c += " A:" + (isDown(id, ControllerButtons.BUTA) ? "1" : "0");
        c += " B:" + (isDown(id, ControllerButtons.BUTB) ? "1" : "0");
        c += " L: " + (isDown(id, ControllerButtons.LEFT) ? "1" : "0");
        c += " R:" + (isDown(id, ControllerButtons.RIGHT) ? "1" : "0");
        c += " U:" + (isDown(id, ControllerButtons.UP) ? "1" : "0");
        c += " D:" + (isDown(id, ControllerButtons.DOWN) ? "1" : "0");
        c += " LT:" + (isDown(id, ControllerButtons.LEFTTOP) ? "1" : "0");
        c += " RT:" + (isDown(id, ControllerButtons.RIGHTTOP) ? "1" : "0");
        c += " LAS:" + (isDown(id, ControllerButtons.LAS_BUTTON) ? "1" : "0");
        c += " RAS:" + (isDown(id, ControllerButtons.RAS_BUTTON) ? "1" : "0");
        c += " Pause:" + (isDown(id, ControllerButtons.PAUSE) ? "1" : "0");
        c += "\n";
        c += "LX:" + getAnalog(id, ControllerAnalogs.LEFTX).ToString();
        c += " LY:" + getAnalog(id, ControllerAnalogs.LEFTY).ToString();
        c += " RX:" + getAnalog(id, ControllerAnalogs.RIGHTX).ToString();
        c += " RY:" + getAnalog(id, ControllerAnalogs.RIGHTY).ToString();
        c += " LTRIG:" + getAnalog(id, ControllerAnalogs.LEFTTRIGGER).ToString();
        c += " RTRIG:" + getAnalog(id, ControllerAnalogs.RIGHTTRIGGER).ToString();
        c += "\n\n";
        return c;
    }

    /// <summary>
    /// Reads raw Unity input for one slot, bypassing the mappings, to see which button and axis
    /// numbers a pad uses. Unity numbers joysticks from 1, so slot 0 becomes "joystick 1".
    /// </summary>
    string DebugPadUnknown(int id)
    {
        string controllerNumber = (id + 1).ToString();

        string c = " ";
        c += " but0:" + (Input.GetButton("joystick " + controllerNumber + " button 0") ? "1" : "0");
        c += " but1:" + (Input.GetButton("joystick " + controllerNumber + " button 1") ? "1" : "0");
        c += " but2:" + (Input.GetButton("joystick " + controllerNumber + " button 2") ? "1" : "0");
        c += " but3:" + (Input.GetButton("joystick " + controllerNumber + " button 3") ? "1" : "0");
        c += " but4:" + (Input.GetButton("joystick " + controllerNumber + " button 4") ? "1" : "0");
        c += " but5:" + (Input.GetButton("joystick " + controllerNumber + " button 5") ? "1" : "0");
        c += " but6:" + (Input.GetButton("joystick " + controllerNumber + " button 6") ? "1" : "0");
        c += " but7:" + (Input.GetButton("joystick " + controllerNumber + " button 7") ? "1" : "0");
        c += " but8:" + (Input.GetButton("joystick " + controllerNumber + " button 8") ? "1" : "0");
        c += " but9:" + (Input.GetButton("joystick " + controllerNumber + " button 9") ? "1" : "0");
        c += " but10:" + (Input.GetButton("joystick " + controllerNumber + " button 10") ? "1" : "0");
        c += " but11:" + (Input.GetButton("joystick " + controllerNumber + " button 11") ? "1" : "0");
        c += " but12:" + (Input.GetButton("joystick " + controllerNumber + " button 12") ? "1" : "0");
        c += " but13:" + (Input.GetButton("joystick " + controllerNumber + " button 13") ? "1" : "0");
        c += " but14:" + (Input.GetButton("joystick " + controllerNumber + " button 14") ? "1" : "0");
        c += " but15:" + (Input.GetButton("joystick " + controllerNumber + " button 15") ? "1" : "0");
        c += " but16:" + (Input.GetButton("joystick " + controllerNumber + " button 16") ? "1" : "0");
        c += " but17:" + (Input.GetButton("joystick " + controllerNumber + " button 17") ? "1" : "0");
        c += " but18:" + (Input.GetButton("joystick " + controllerNumber + " button 18") ? "1" : "0");
        c += " but19:" + (Input.GetButton("joystick " + controllerNumber + " button 19") ? "1" : "0");
        c += "\n";

        // Axis names such as "1_X axis" must be defined in the project's input settings, since
        // Unity's GetAxis throws for an axis that is not set up.
        c += " X axis:" + Input.GetAxis(controllerNumber + "_X axis");
        c += " Y axis:" + Input.GetAxis(controllerNumber + "_Y axis");
        c += " 3rd axis:" + Input.GetAxis(controllerNumber + "_3rd axis");
        c += " 4th axis:" + Input.GetAxis(controllerNumber + "_4th axis");
        c += " 5th axis:" + Input.GetAxis(controllerNumber + "_5th axis");
        c += " 6th axis:" + Input.GetAxis(controllerNumber + "_6th axis");
        c += " 7th axis:" + Input.GetAxis(controllerNumber + "_7th axis");
        c += " 8th axis:" + Input.GetAxis(controllerNumber + "_8th axis");
        c += " 9th axis:" + Input.GetAxis(controllerNumber + "_9th axis");
        c += "10th axis:" + Input.GetAxis(controllerNumber + "_10th axis");
        c += "11th axis:" + Input.GetAxis(controllerNumber + "_11th axis");
        c += "12th axis:" + Input.GetAxis(controllerNumber + "_12th axis");
        c += "13th axis:" + Input.GetAxis(controllerNumber + "_13th axis");
        c += "\n\n";
        return c;
    }

    /// <summary>
    /// Substring test over the active slots only. The loop does not stop at the first match, but
    /// the result is the same.
    /// </summary>
    public bool isNameConnected(string name)
	{
		bool c = false;
		for (int i = 0; i < mActivePadCount; i++)
		{
			 if (mConnectedPadNames[i].Contains(name))
			 {
				c = true;
			 }
		}
		return c;
    }

    /// <summary>
    /// Level check on the current packet. Buttons without a case return false.
    /// </summary>
    public bool isDown(int id, ControllerButtons b)
    {
        switch (b)
        {
            case ControllerButtons.LAS_BUTTON: return mPadData[id].leftAsDown;
            case ControllerButtons.RAS_BUTTON: return mPadData[id].rightAsDown;
            case ControllerButtons.BUTX: return mPadData[id].butX;
            case ControllerButtons.BUTY: return mPadData[id].butY;
            case ControllerButtons.BUTA: return mPadData[id].butA;
            case ControllerButtons.BUTB: return mPadData[id].butB;
            case ControllerButtons.UP: return mPadData[id].up;
            case ControllerButtons.DOWN: return mPadData[id].down;
            case ControllerButtons.LEFT: return mPadData[id].left;
            case ControllerButtons.RIGHT: return mPadData[id].right;
            case ControllerButtons.LEFTTOP: return mPadData[id].leftTop;
            case ControllerButtons.RIGHTTOP: return mPadData[id].rightTop;
            case ControllerButtons.PAUSE: return mPadData[id].pause;
        }
        return false;
    }

    /// <summary>
    /// True only for the Update in which the button went from up to down, since mPadDataOld holds
    /// the previous frame's packet.
    /// </summary>
    public bool isPressed(int id, ControllerButtons b)
    {
        switch (b)
        {
            case ControllerButtons.LAS_BUTTON: return (mPadData[id].leftAsDown && !mPadDataOld[id].leftAsDown);
            case ControllerButtons.RAS_BUTTON: return (mPadData[id].rightAsDown && !mPadDataOld[id].rightAsDown);
            case ControllerButtons.BUTX: return (mPadData[id].butX && !mPadDataOld[id].butX);
            case ControllerButtons.BUTY: return (mPadData[id].butY && !mPadDataOld[id].butY);
            case ControllerButtons.BUTA: return (mPadData[id].butA && !mPadDataOld[id].butA);
            case ControllerButtons.BUTB: return (mPadData[id].butB && !mPadDataOld[id].butB);
            case ControllerButtons.UP: return (mPadData[id].up && !mPadDataOld[id].up) ? true : false;
            case ControllerButtons.DOWN: return (mPadData[id].down && !mPadDataOld[id].down);
            case ControllerButtons.LEFT: return (mPadData[id].left && !mPadDataOld[id].left) ? true : false;
            case ControllerButtons.RIGHT: return (mPadData[id].right && !mPadDataOld[id].right);
            case ControllerButtons.LEFTTOP: return (mPadData[id].leftTop && !mPadDataOld[id].leftTop);
            case ControllerButtons.RIGHTTOP: return (mPadData[id].rightTop && !mPadDataOld[id].rightTop);
            case ControllerButtons.PAUSE: return (mPadData[id].pause && !mPadDataOld[id].pause);
        }
        return false;
    }

    /// <summary>
    /// Mirror of isPressed: true only for the Update in which the button went from down to up.
    /// </summary>
    public bool isReleased(int id, ControllerButtons b)
    {
        switch (b)
        {
            case ControllerButtons.LAS_BUTTON: return (!mPadData[id].leftAsDown && mPadDataOld[id].leftAsDown);
            case ControllerButtons.RAS_BUTTON: return (!mPadData[id].rightAsDown && mPadDataOld[id].rightAsDown);
            case ControllerButtons.BUTX: return (!mPadData[id].butX && mPadDataOld[id].butX);
            case ControllerButtons.BUTY: return (!mPadData[id].butY && mPadDataOld[id].butY);
            case ControllerButtons.BUTA: return (!mPadData[id].butA && mPadDataOld[id].butA);
            case ControllerButtons.BUTB: return (!mPadData[id].butB && mPadDataOld[id].butB);
            case ControllerButtons.UP: return (!mPadData[id].up && mPadDataOld[id].up) ? true : false;
            case ControllerButtons.DOWN: return (!mPadData[id].down && mPadDataOld[id].down);
            case ControllerButtons.LEFT: return (!mPadData[id].left && mPadDataOld[id].left) ? true : false;
            case ControllerButtons.RIGHT: return (!mPadData[id].right && mPadDataOld[id].right);
            case ControllerButtons.LEFTTOP: return (!mPadData[id].leftTop && mPadDataOld[id].leftTop);
            case ControllerButtons.RIGHTTOP: return (!mPadData[id].rightTop && mPadDataOld[id].rightTop);
            case ControllerButtons.PAUSE: return (!mPadData[id].pause && mPadDataOld[id].pause);
        }
        return false;
    }

    /// <summary>
    /// Raw value from the current packet. Unknown pads already have the stick dead zone applied,
    /// but triggers never do.
    /// </summary>
    public float getAnalog(int id, ControllerAnalogs c)
    {
        switch (c)
        {
            case ControllerAnalogs.LEFTX: return mPadData[id].leftStickX;
            case ControllerAnalogs.LEFTY: return mPadData[id].leftStickY;
            case ControllerAnalogs.RIGHTX: return mPadData[id].rightStickX;
            case ControllerAnalogs.RIGHTY: return mPadData[id].rightStickY;
            case ControllerAnalogs.LEFTTRIGGER: return mPadData[id].leftTrigger;
            case ControllerAnalogs.RIGHTTRIGGER: return mPadData[id].rightTrigger;
        }
        return 0.0f;
    }

    /// <summary>
    /// The all-pad forms loop over the active slots and return true as soon as any slot matches, so
    /// any connected pad can drive the game.
    /// </summary>
    public bool isDown(ControllerButtons b)
    {
        for (int i = 0; i < mActivePadCount; i++)
        {
            if (isDown(i, b))
            {
                return true;
            }
        }
        return false;
    }

    public bool isPressed(ControllerButtons b)
    {
        for (int i = 0; i < mActivePadCount; i++)
        {
            if (isPressed(i, b))
            {
                return true;
            }
        }
        return false;
    }

    public bool isReleased(ControllerButtons b)
    {
        for (int i = 0; i < mActivePadCount; i++)
        {
            if (isReleased(i, b))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums the axis over all active pads, then clamps to -1..1. For example, 0.7 and 0.6 give 1,
    /// while 0.7 and -0.7 cancel to 0.
    /// </summary>
    public float getAnalog(ControllerAnalogs c)
    {
        float d = 0;
        for (int i = 0; i < mActivePadCount; i++)
        {
            d = d + getAnalog(i, c);
        }
        if (d < -1) d = -1;
        if (d > 1) d = 1;
        return d;
    }

    /// <summary>
    /// PAUSE is not among the buttons checked. The stick test uses the summed current stick value,
    /// not an edge, so a stick held past 0.5 keeps this true every frame.
    /// </summary>
    public bool anyKeyPressed()
    {
        bool anyDown = isPressed(ControllerButtons.BUTA) ||
                        isPressed(ControllerButtons.BUTB) ||
                        isPressed(ControllerButtons.BUTX) ||
                        isPressed(ControllerButtons.BUTY) ||
                        isPressed(ControllerButtons.DOWN) ||
                        isPressed(ControllerButtons.UP) ||
                        isPressed(ControllerButtons.LEFT) ||
                        isPressed(ControllerButtons.RIGHT) ||
                        isPressed(ControllerButtons.LAS_BUTTON) ||
                        isPressed(ControllerButtons.RAS_BUTTON) ||
                        isPressed(ControllerButtons.LEFTTOP) ||
                         isPressed(ControllerButtons.RIGHTTOP);

        anyDown = anyDown || System.Math.Abs(getAnalog(ControllerAnalogs.LEFTX)) > 0.5
                    || System.Math.Abs(getAnalog(ControllerAnalogs.LEFTY)) > 0.5
                    || System.Math.Abs(getAnalog(ControllerAnalogs.RIGHTX)) > 0.5
                    || System.Math.Abs(getAnalog(ControllerAnalogs.RIGHTY)) > 0.5;
        return anyDown;
    }

    /// <summary>
    /// Checks the same buttons as anyKeyPressed, but as held rather than newly pressed, with a
    /// lower stick threshold of 0.1.
    /// </summary>
    public bool anyKeyDown()
    {
        bool anyDown = isDown(ControllerButtons.BUTA) ||
                        isDown(ControllerButtons.BUTB) ||
                        isDown(ControllerButtons.BUTX) ||
                        isDown(ControllerButtons.BUTY) ||
                        isDown(ControllerButtons.DOWN) ||
                        isDown(ControllerButtons.UP) ||
                        isDown(ControllerButtons.LEFT) ||
                        isDown(ControllerButtons.RIGHT) ||
                        isDown(ControllerButtons.LAS_BUTTON) ||
                        isDown(ControllerButtons.RAS_BUTTON) ||
                        isDown(ControllerButtons.LEFTTOP) ||
                         isDown(ControllerButtons.RIGHTTOP);
        anyDown = anyDown || System.Math.Abs(getAnalog(ControllerAnalogs.LEFTX)) > 0.1f
                    || System.Math.Abs(getAnalog(ControllerAnalogs.LEFTY)) > 0.1f
                    || System.Math.Abs(getAnalog(ControllerAnalogs.RIGHTX)) > 0.1f
                    || System.Math.Abs(getAnalog(ControllerAnalogs.RIGHTY)) > 0.1f;
        return anyDown;
    }
}
