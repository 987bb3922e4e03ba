// The host's part of the engine: builds the boot scene, runs frames, clicks, and prints the visible UI.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const float Step = 0.02f;

    // Fresh engine, prefs at prefsPath, the boot scene's Game object (components awakened in the order
    // Game, Audio, StaticData, GameAds, as a scene load does), then frames until scene 1 has loaded and started.
    public static void Boot(int gameMod = 1, string prefsPath = null)
    {
        EngineLoop.Reset();
        PlayerPrefs.FilePath = prefsPath ?? Path.Combine(Directory.GetCurrentDirectory(), "player.prefs");
        Game.GameMod = gameMod;
        MessageCenter.RemoveAllMsgListener();
        GameObject boot = UnityEngine.Object.Instantiate(PrefabLoader.Parse("Game | Game | Audio | StaticData | GameAds", "boot scene"));
        boot.name = "Game";
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().buildIndex != 1; i++) EngineLoop.Frame(Step);
        EngineLoop.Frame(0);
    }

    // The topmost active object of that name, unless its image is off with nothing drawn beneath it (the
    // engine sends that no click): Button onClick (if interactable), Toggle on. Then two frames (no game
    // time), so that a scene it loads has started.
    public static bool Click(string name)
    {
        GameObject go = Find(name);
        if (go == null || go.GetComponent<Image>() is { enabled: false } && !go.GetComponentsInChildren<Graphic>().Any(g => g.enabled)) return false;
        Button button = go.GetComponent<Button>();
        if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null && toggle.enabled && toggle.interactable) toggle.isOn = true;
        Settle();
        return true;
    }

    public static bool Slide(string name, float value)
    {
        Slider slider = Find(name)?.GetComponent<Slider>();
        if (slider == null) return false;
        slider.value = value;
        Settle();
        return true;
    }

    static void Settle()
    {
        EngineLoop.Frame(0);
        EngineLoop.Frame(0);
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--) EngineLoop.Frame(Step);
    }

    static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
                if (t.name == name) found = t.gameObject;
        return found;
    }

    // Active forms under the canvas nodes, each active object beneath with what it shows, and the music playing.
    public static string Screen()
    {
        var sb = new StringBuilder();
        GameObject canvas = GameObject.FindGameObjectWithTag("TagCanvas");
        if (canvas != null)
            foreach (Transform node in canvas.transform)
                if (node.gameObject.activeSelf && (node.name == "Normal" || node.name == "Fixed" || node.name == "PopUP"))
                    foreach (Transform form in node)
                        if (form.gameObject.activeSelf && form.GetComponent<BaseUIForm>() != null) Print(sb, form, 0);
        var audio = UnityEngine.Object.FindObjectOfType(typeof(Audio)) as Audio;
        foreach (AudioSource s in audio != null ? audio.GetComponents<AudioSource>() : new AudioSource[0])
            if (s.loop && s.isPlaying) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "music: {0} volume {1:0.00}", s.clip.name, s.volume));
        return sb.ToString();
    }

    // One line an object with what it shows; an image switched off with nothing else on it is not shown, and
    // a run of siblings that show the same (cards face down, locked levels) is folded into one line.
    static void Print(StringBuilder sb, Transform t, int depth)
    {
        GameObject go = t.gameObject;
        var line = new StringBuilder();
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled) line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) line.Append(" sprite=").Append(image.sprite.name);
        Button button = go.GetComponent<Button>();
        if (button != null) line.Append(button.interactable ? " [button]" : " [button off]");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) line.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) line.Append(string.Format(CultureInfo.InvariantCulture, " [slider {0:0.00}]", slider.value));
        if (image != null && !image.enabled && line.Length == 0 && t.childCount == 0) return;
        sb.Append(' ', depth * 2).Append(depth == 0 ? "[" + go.name.Replace("(Clone)", "") + "]" : go.name).Append(line).AppendLine();
        string last = null, lastName = null;
        int alike = 0;
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf) continue;
            var c = new StringBuilder();
            Print(c, child, depth + 1);
            if (c.Length == 0) continue;
            string shown = c.ToString().Substring(depth * 2 + 2 + child.name.Length);
            if (shown == last && shown.Trim().Length > 0) { alike++; lastName = child.name; continue; }
            Fold(sb, depth + 1, alike, lastName);
            alike = 0;
            last = shown;
            sb.Append(c);
        }
        Fold(sb, depth + 1, alike, lastName);
    }

    static void Fold(StringBuilder sb, int depth, int alike, string lastName)
    {
        if (alike > 0) sb.Append(' ', depth * 2).Append("... ").Append(alike).Append(" more alike, to ").Append(lastName).AppendLine();
    }

    // One command line: click NAME, slide NAME VALUE, wait SECONDS, screen, quit. False on quit.
    public static bool Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "click" when w.Length == 2:
                    Console.WriteLine(Click(w[1]) ? "clicked " + w[1] : "no active " + w[1]);
                    return true;
                case "slide" when w.Length == 3:
                    Console.WriteLine(Slide(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)) ? "slid " + w[1] : "no active slider " + w[1]);
                    return true;
                case "wait" when w.Length == 2:
                    Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                    Console.WriteLine("waited " + w[1] + " s");
                    return true;
                case "screen":
                    Console.Write(Screen());
                    return true;
                case "quit":
                    return false;
                case "":
                    return true;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
            return true;
        }
        Console.WriteLine("commands: click NAME | slide NAME VALUE | wait SECONDS | screen | quit");
        return true;
    }
}
