// The host's part: the player's keys and clicks, typed as lines, and what is on screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Commands
{
    /// <summary>Runs each line before the next is read; the end of input ends the run.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
            Execute(line, output);
    }

    public static void Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    Host.Run(Number(words[1]));
                    break;
                case "hold":
                    var held = Enum.Parse<KeyCode>(words[1]);
                    Host.KeyDown(held);
                    Host.Run(Number(words[2]));
                    Host.KeyUp(held);
                    break;
                case "press":
                    var pressed = Enum.Parse<KeyCode>(words[1]);
                    Host.KeyDown(pressed);
                    Host.Frame();
                    Host.KeyUp(pressed);
                    break;
                case "click":
                    Click(words[1], output);
                    break;
                case "type":
                    Find<UIInput>(words[1]).value = words.Length > 2 ? words[2] : string.Empty;
                    break;
                case "select":
                    Find<UIPopupList>(words[1]).value = words[2];
                    break;
                case "slide":
                    Find<UISlider>(words[1]).value = Number(words[2]);
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            output.WriteLine("Cannot do '" + line.Trim() + "': " + e.Message);
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static T Find<T>(string name) where T : Component
    {
        T found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
        if (found == null)
            throw new InvalidOperationException("there is no " + typeof(T).Name + " named " + name);
        return found;
    }

    /// <summary>On screen: under a drawn panel, and with its collider, if it has one, enabled.</summary>
    static bool OnScreen(GameObject go)
    {
        var collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
            return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            var panel = t.GetComponent<UIPanel>();
            if (panel != null)
                return panel.enabled;
        }
        return false;
    }

    /// <summary>A click sends what NGUI sends: hover, press, release, click, then the hover ends.</summary>
    static void Click(string name, TextWriter output)
    {
        GameObject target = Scene.Named(name).FirstOrDefault(OnScreen);
        if (target == null)
        {
            output.WriteLine("There is no " + name + " on screen.");
            return;
        }
        foreach ((string message, object value) in new (string, object)[] { ("OnHover", true), ("OnPress", true), ("OnPress", false), ("OnClick", null), ("OnHover", false) })
            target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Each drawn panel with its visible widgets, a label by its text (NGUI's colour codes left out) and
    /// any other by its name, each with its colour where that isn't white, and its inputs with their
    /// values and text colours; then what OnGUI drew, the clips playing and the screen.
    /// </summary>
    static void Show(TextWriter output)
    {
        foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>().Where(p => p.enabled))
        {
            output.WriteLine(panel.name + ":");
            foreach (UIWidget widget in panel.GetComponentsInChildren<UIWidget>().Where(w => w.alpha > 0))
            {
                var label = widget as UILabel;
                string shown = label == null ? widget.name : Regex.Replace(label.text, @"\[([0-9A-Fa-f]{6}|-)\]", string.Empty);
                if (shown.Length == 0)
                    continue;
                if (widget.color.Hex() != Color.white.Hex())
                    shown += " " + widget.color.Hex();
                foreach (string text in shown.Split('\n'))
                    output.WriteLine("  " + text);
            }
            foreach (UIInput input in panel.GetComponentsInChildren<UIInput>())
                output.WriteLine("  " + input.name + ": " + input.value + " " + input.activeTextColor.Hex());
        }
        foreach (string text in Host.GuiTexts)
            output.WriteLine("OnGUI: " + text);
        output.WriteLine("Sounds: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name)));
        output.WriteLine("Screen: " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed"));
    }
}
