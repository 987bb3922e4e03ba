using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the tests share: a profile booted through the host's boot scene, clicks, and lookups on
/// the canvas.
/// </summary>
static class Session
{
    public static PlayerData Data { get { return Singleton<Game>.Instance.PlayerData; } }

    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".prefs");
    }

    /// <summary>Boots prefs (a new profile if null) in English, lets setup change it, enters the map.</summary>
    public static string ToMap(int mode = 1, Action setup = null, string prefs = null)
    {
        prefs = prefs ?? NewPrefs();
        Host.Boot(mode, prefs);
        Data.Language = Enum_Language.en;
        setup?.Invoke();
        Click("btn_Enter");
        Host.Wait(0.1f);
        return prefs;
    }

    /// <summary>Enters the map as ToMap does, then starts level n.</summary>
    public static string StartLevel(int n, Action setup = null, string prefs = null)
    {
        prefs = ToMap(1, setup, prefs);
        Click("Level_" + n);
        Click("btn_Start");
        Host.Wait(0.2f);
        return prefs;
    }

    public static void Click(string name)
    {
        Assert.True(Host.Click(name), name);
    }

    public static Transform Find(string name)
    {
        return UnityHelps.FindTheChild(GameObject.FindGameObjectWithTag("TagCanvas"), name);
    }

    public static string Text(string name, string parent = null)
    {
        Transform t = parent == null ? Find(name) : UnityHelps.FindTheChild(Find(parent).gameObject, name);
        return t.GetComponent<Text>().text;
    }
}
