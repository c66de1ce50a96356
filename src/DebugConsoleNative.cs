/*
 * Shows an on-screen log console that survives scene loads. Awake subscribes Log to Unity's
 * logMessageReceived, caches the Toggle, Clear and Console children and hides the panel. Log
 * appends only engine errors and exceptions with their stack traces, and AddLog appends user
 * messages with rich-text colour tags chosen by DebugType. AddUserLog routes messages through the
 * static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugConsoleNative : MonoBehaviour {

	public enum DebugType
	{
		Log,
		Warning,
		Error
	}

	GameObject panel;
	Button toggle;
	Button clear;
	Text log;

	public static DebugConsoleNative instance;

	void Awake () 
	{
		// Every copy subscribes to the log event, not only the one kept in instance, so a second
		// console also receives engine logs.
		DontDestroyOnLoad (this);
		Application.logMessageReceived += Log;

		if (DebugConsoleNative.instance == null) 
		{
			DebugConsoleNative.instance = this;
		}

		toggle = transform.Find ("Toggle").GetComponent<Button> ();
		clear = transform.Find ("Clear").GetComponent<Button> ();
		panel = transform.Find ("Console").gameObject;
		// The log text is read from the first child of the Console panel.
		log = panel.transform.GetChild (0).GetComponent<Text> ();

		if (toggle != null) 
		{
			toggle.onClick.RemoveAllListeners ();
			toggle.onClick.AddListener (() => 
			{
				ToggleConsole ();
			});
		}

		if (clear != null) 
		{
			clear.onClick.RemoveAllListeners ();
			clear.onClick.AddListener (() => {
				log.text = string.Empty;
			});
		}

		panel.SetActive (false);

	}

	public void AddLog (string text, DebugType t)
	{
		switch (t) 
		{
			case DebugType.Log:
				// The text keeps growing until the Clear button empties it.
				log.text = log.text + "[usr] <color='white'>" + text + "</color> \n";
				break;
			case DebugType.Warning:
				log.text = log.text + "[usr] <color='yellow'>" + text + "</color> \n";
				break;
			case DebugType.Error:
				log.text = log.text + "[usr] <color='red'>" + text + "</color> \n";
				break;
			default:
				break;
		}
	}

	void ToggleConsole ()
	{
		if (panel.activeInHierarchy) 
		{
			panel.SetActive (false);
		} 
		else 
		{
			panel.SetActive (true);
		}
	}

	public void Log(string logString, string stackTrace, LogType type)
	{
        switch (type)
        {
            case LogType.Error:
                log.text += "[dbg] <color='red'>" + logString + " [stack] " + stackTrace + "</color> \n";
                break;
            case LogType.Exception:
                log.text += "[dbg] <color='red'>" + logString + " [stack] " + stackTrace + "</color> \n";
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Does nothing when no console has woken yet.
	/// </summary>
	public static void AddUserLog (string text, DebugType t)
	{
		if (DebugConsoleNative.instance != null) 
		{
			DebugConsoleNative.instance.AddLog (text, t);
		}
	}

}
