// Helpers for the tests: a fresh game started as the host starts it, its printed lines, and a look
// at the scripts' private state.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Session s;
    StringWriter log = new StringWriter();

    protected string Log { get { return log.ToString(); } }

    /// <summary>A fresh start; with prefs, a returning player's (past the first run, skin 0 owned).</summary>
    protected Session Start(params (string key, int value)[] prefs)
    {
        Engine.Out = log;
        s = new Session();
        if (prefs.Length > 0)
        {
            PlayerPrefs.SetInt("firstrun", 3);
            PlayerPrefs.SetInt("skin0", 0);
        }
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        return s;
    }

    /// <summary>Through the splash to the menu, its panels in and its fade done.</summary>
    protected Session Menu(params (string key, int value)[] prefs)
    {
        Start(prefs);
        s.Wait(4.6f);
        return s;
    }

    protected Session Playing(params (string key, int value)[] prefs)
    {
        Menu(prefs);
        s.Tap("Play");
        return s;
    }

    protected static T Get<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    protected GameObject Obj(string name) { return s.Find(name); }

    protected static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    protected static void SetField(object o, string name, object value)
    {
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }

    protected static object Call(object o, string name, params object[] args)
    {
        return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
    }

    /// <summary>A death once the run's own start has settled (Play hides the panels a second later).</summary>
    protected void Die()
    {
        s.Wait(1.5f);
        s.Run("hit Obstacle");
    }
}
