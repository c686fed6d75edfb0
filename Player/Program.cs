using System;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part on the engine stand-in. It loads the "Login" scene, runs
/// frames of 1/60 s game time and takes the player's input as commands, one a line on standard
/// input ('#' starts a comment): wait, tap, type, press, release, stick, key, pause, show, quit; tap, press
/// and release take an optional n, the n-th object of that name.
/// </summary>
public static class Program
{
    static readonly string[] s_strDirections = { "Right", "RightUp", "Up", "LeftUp", "Left", "LeftDown", "Down", "RightDown" };
    static bool s_bStickPressed = false;

    public static void Main()
    {
        Boot("Login");

        string strLine;
        while (!Engine.Quit && (strLine = Console.ReadLine()) != null && Execute(strLine))
        {
        }
    }

    public static void Boot(string strScene)
    {
        s_bStickPressed = false;
        Engine.Boot(strScene);
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command line; false once it says quit.
    /// </summary>
    public static bool Execute(string strLine)
    {
        int iComment = strLine.IndexOf('#');
        string strCommand = (iComment >= 0 ? strLine.Substring(0, iComment) : strLine).Trim();
        if (strCommand.Length == 0) { return true; }

        Console.WriteLine("> " + strCommand);
        string[] strWords = strCommand.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (strWords[0] == "quit") { return false; }
        try
        {
            Run(strWords);
        }
        catch (ArgumentException e)
        {
            Console.WriteLine("! " + e.Message);
        }
        return true;
    }

    static void Run(string[] strWords)
    {
        string strArg = strWords.Length > 1 ? strWords[1] : null;
        switch (strWords[0])
        {
            case "wait": Engine.Run(float.Parse(strArg, System.Globalization.CultureInfo.InvariantCulture)); return;
            case "show": Console.Write(Engine.Screen(strArg)); return;
            case "tap": Touch(strWords)?.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); break;
            case "press": Touch(strWords)?.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); break;
            case "release": Touch(strWords)?.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); break;
            case "type": (Find(strArg).GetComponent<UIInput>() ?? throw new ArgumentException(strArg + " takes no text")).value = strWords.Length > 2 ? strWords[2] : ""; break;
            case "stick": Stick(strArg); break;
            case "pause": Engine.SendToAll("OnApplicationPause", true); break;
            case "key":
                KeyCode eKey = (KeyCode)Enum.Parse(typeof(KeyCode), strArg, true);
                Input.SetKey(eKey, true);
                Engine.Frame();
                Input.SetKey(eKey, false);
                return;
            default: throw new ArgumentException("unknown command " + strWords[0]);
        }
        Engine.Frame();
    }

    static GameObject Find(string strName, int iNth = 1)
    {
        GameObject rObject = Engine.Find(strName, iNth);
        if (rObject == null) { throw new ArgumentException("no active object named " + strName + (iNth > 1 ? " number " + iNth : "")); }
        return rObject;
    }

    /// <summary>
    /// A touch on "name [n]", the n-th active object of that name as `show` lists them: the object
    /// that it reaches through the UI's colliders, or null.
    /// </summary>
    static GameObject Touch(string[] strWords) => UICamera.Hit(Find(strWords[1], strWords.Length > 2 ? int.Parse(strWords[2]) : 1));

    /// <summary>
    /// Drags the Joystick thumb to its rim in that direction, through its own OnPress/OnDrag, as a
    /// finger on the UI camera would; None lets it go.
    /// </summary>
    static void Stick(string strDirection)
    {
        Joystick rJoystick = UnityEngine.Object.FindObjectOfType(typeof(Joystick)) as Joystick;
        if (rJoystick == null) { throw new ArgumentException("no joystick on screen"); }
        int iDirection = Array.IndexOf(s_strDirections, strDirection);
        if (iDirection < 0)
        {
            if (s_bStickPressed) { rJoystick.OnPress(false); }
            s_bStickPressed = false;
            return;
        }

        // The thumb rests at its parent's origin; its rim lies radius away in local units.
        float fAngle = iDirection * 45.0f * Mathf.Deg2Rad;
        Vector3 vLocal = new Vector3(Mathf.Cos(fAngle), Mathf.Sin(fAngle), 0.0f) * rJoystick.radius;
        Camera rCamera = UICamera.currentCamera = UnityEngine.Object.FindObjectOfType(typeof(UICamera)) is UICamera rUICamera ? rUICamera.GetComponent<Camera>() : Camera.main;
        UICamera.lastEventPosition = rCamera.WorldToScreenPoint(rJoystick.thumb.parent.TransformPoint(vLocal));
        if (s_bStickPressed) { rJoystick.OnDrag(Vector2.zero); }
        else { rJoystick.OnPress(true); }
        s_bStickPressed = true;
    }
}
