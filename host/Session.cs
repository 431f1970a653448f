// The host's part of Unity's player: a started game, run frame by frame on game time (60 frames a
// second), that takes a player's taps, drags and touches.
using System;
using System.Linq;
using UnityEngine;

public class Session
{
    public const float FrameTime = 1f / 60;

    /// <summary>Starts the Splash scene on fresh state; prefs come from the file, if one is given.</summary>
    public Session(string prefsFile = null)
    {
        Engine.Reset();
        if (prefsFile != null) PlayerPrefs.Load(prefsFile);
        Engine.Scenes["Game"] = Scenes.Game;
        Engine.Load(Scenes.Splash);
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
    }

    void Frame(bool down, bool held, bool up, Vector3 at)
    {
        Input.Set(down, held, up, at);
        Engine.Frame(FrameTime);
        Input.Set(false, false, false, at);
    }

    /// <summary>An object by name: of several, the active one nearest the ball.</summary>
    public GameObject Find(string name)
    {
        var ball = GameObject.Find("Player");
        return Engine.Objects.Where(o => o.name == name)
            .OrderBy(o => o.activeInHierarchy ? 0 : 1)
            .ThenBy(o => ball == null ? 0 : Vector3.Distance(o.transform.position, ball.transform.position))
            .FirstOrDefault();
    }

    /// <summary>Press and release where the named object is seen, or at the screen centre; only what is on the screen.</summary>
    public void Tap(string name = null)
    {
        GameObject go = name == null ? null : Find(name);
        Vector3 at = go == null ? new Vector3(Screen.width / 2, Screen.height / 2, 0) : Camera.main.WorldToScreenPoint(go.transform.position);
        if (name != null && (go == null || !go.activeInHierarchy || at.z <= 0 || at.x < 0 || at.x > Screen.width || at.y < 0 || at.y > Screen.height))
        {
            Engine.Print(name + (go == null ? ": none" : ": not on screen"));
            return;
        }
        at.z = 0;
        Frame(true, true, false, at);
        Frame(false, false, true, at);
    }

    public void Drag(float pixels)
    {
        var at = new Vector3(Screen.width / 2, Screen.height * 0.7f, 0);
        Frame(true, true, false, at);
        for (int i = 0; i < 10; i++) Frame(false, true, false, at += new Vector3(pixels / 10, 0, 0));
        Frame(false, false, true, at);
    }

    /// <summary>The ball touches the named object in play: both get the message, as physics would send it.</summary>
    public void Touch(string message, string name)
    {
        GameObject ball = GameObject.Find("Player"), other = Find(name);
        if (other == null || !other.activeInHierarchy)
        {
            Engine.Print(name + ": none");
            return;
        }
        if (ball.GetComponent<Rigidbody>().isKinematic)
        {
            Engine.Print("Player: not in play");
            return;
        }
        if (message == "OnCollisionEnter")
        {
            ball.SendMessage(message, new Collision(other));
            other.SendMessage(message, new Collision(ball));
        }
        else
        {
            ball.SendMessage(message, other.GetComponent<Collider>());
            other.SendMessage(message, ball.GetComponent<Collider>());
        }
        Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Run(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "tap": Tap(arg); break;
            case "drag": Drag(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "enter": Touch("OnTriggerEnter", arg); break;
            case "exit": Touch("OnTriggerExit", arg); break;
            case "hit": Touch("OnCollisionEnter", arg); break;
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Frame(FrameTime); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "show":
                var go = Find(arg);
                Engine.Print(go == null ? arg + ": none" : arg + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position);
                break;
            case "quit": return false;
            default: Engine.Print("commands: wait S, tap [NAME], drag PIXELS, enter/exit/hit NAME, key K, pause, resume, show NAME, quit"); break;
        }
        return true;
    }
}
