// Stand-in for the publisher's services SDK (Telbetor_Services and Services: ads, leaderboard,
// billing and social sharing), which can't be had here. Ad, billing and sign-in services are not
// rebuilt: each call prints what the service would do. The billing stand-in answers unpaid.
using System;
using UnityEngine;

public class Telbetor_Services : MonoBehaviour
{
    /// <summary>Unpaid; only a test's own call may set it (internal, seen by the tests alone).</summary>
    internal bool paid;
    int best;

    public void Show_Banner_AD() { Engine.Print("ads: banner shown"); }

    public void Destroy_Banner() { Engine.Print("ads: banner removed"); }

    public void Report_Score(int score)
    {
        best = Math.Max(best, score);
        Engine.Print("leaderboard: " + score + " reported");
    }

    public void Show_Leaderboard_UI() { Engine.Print("leaderboard: best " + best); }

    /// <summary>The share sheet completes at once and the game gives its share reward.</summary>
    public void Share(int score)
    {
        Engine.Print("share: My best score is " + score + "! Can you beat it?");
        Menu("AddShareCoins");
    }

    public void Purchase()
    {
        if (Paid()) Grant();
    }

    public void Restore()
    {
        if (!Paid()) return;
        Grant();
        Menu("RestoreAnimation");
    }

    bool Paid()
    {
        Engine.Print(paid ? "billing: paid" : "billing: not paid, nothing granted");
        return paid;
    }

    void Grant()
    {
        PlayerPrefs.SetInt("na", 1);
        object menu = Menu(null);
        menu.GetType().GetField("NoAds").SetValue(menu, true);
        Destroy_Banner();
    }

    /// <summary>The game's MenuManager.Instance, which this library can't name; calls method on it.</summary>
    static object Menu(string method)
    {
        object menu = Type.GetType("MenuManager, Game").GetProperty("Instance").GetValue(null);
        if (method != null) menu.GetType().GetMethod(method).Invoke(menu, null);
        return menu;
    }
}

public static class Services
{
    public static void FB_Open_Page(string pageId, string fallbackId)
    {
        Application.OpenURL("https://www.facebook.com/" + pageId);
    }
}
