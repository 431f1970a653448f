// The start: plays Unity's part for the game. Reads a player's commands from standard input, one a
// line, and keeps PlayerPrefs in a file (the first argument, else game.prefs in the working folder).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var session = new Session(args.Length > 0 ? args[0] : "game.prefs");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            bool more;
            try { more = session.Run(line); }
            catch (Exception e) { Engine.Print("failed: " + e.Message); more = true; }
            PlayerPrefs.Save();
            if (!more) break;
        }
    }
}
