/*
 * Drives the game from text commands. Boot resets the host, registers clip events, prefabs and
 * scenes, then starts Splash. Do maps one command word to taps, drags, swipes, key presses, waits,
 * focus changes or alert buttons, advances simulated time and returns Screen. Items walks every
 * active root and lists the objects that are tappable or show non-empty text, under unique names.
 * Find, Text and Screen all go through that same walk, so the names typed in commands are the
 * names printed on screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using PaperPlaneTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part: starts the game at Splash, runs the typed commands as the player's input,
/// steps simulated frames and prints the screen.
/// </summary>
public static class ExampleHost {
    /// <summary>Simulated seconds run after each command.</summary>
    public static float StepSeconds = 1.5f;

    /// <summary>
    /// A fresh app start: every object and all static state as a new process has it, on the given
    /// data folder (the default one when null).
    /// </summary>
    public static void Boot(string dataPath = null, SystemLanguage? language = null, RuntimePlatform? platform = null) {
        // The overrides are applied after Host.Reset and before any prefab, scene or Start call; a
        // null argument leaves whatever value Reset gave.
        Host.Reset();
        if (dataPath != null) Host.DataPath = dataPath;
        if (language != null) Host.Language = language.Value;
        if (platform != null) Host.Platform = platform.Value;
        Clips();
        Prefabs.Make();
        Scenes.Register();
        Host.Start("Splash");
        // Twice the per-command step: 3 simulated seconds at the default StepSeconds of 1.5.
        Host.Run(StepSeconds * 2);
    }

    /// <summary>The clip events the missing .anim files held.</summary>
    static void Clips() {
        // LevelClear and StageClear each get the coin event at 0.5 and the banner event at 0.8.
        // StageClear alone gets a third event at 1.
        Host.ClipEvent("Shake", 0.3f, "OnWrongEffectEnd");
        foreach (string clip in new[] { "LevelClear", "StageClear" }) {
            Host.ClipEvent(clip, 0.5f, "OnStartCoinAnimation");
            Host.ClipEvent(clip, 0.8f, "OnStartShowBanner");
        }
        Host.ClipEvent("StageClear", 1f, "OnStartStageClearEvent");
        Host.ClipEvent("StageClearPopup", 1f, "OnCanSkipEvent");
        Host.ClipEvent("CollectEffect", 0.5f, "OnShakeCollectIcon");
    }

    /// <summary>Runs one command line and returns the screen after it.</summary>
    public static string Do(string line) {
        // Removing empty entries lets extra spaces pass, and a blank line only reprints the screen
        // without running time. A command that lacks its argument throws from w[1] or w[2].
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return Screen();
        switch (w[0]) {
            case "tap":
                Host.Tap(Find(w[1]));
                break;
            case "drag":
                // The first name is pressed, each later name is entered in order with two frames
                // after each, then the pointer is released; "drag A B C" presses A, enters B, then
                // enters C.
                Host.PointerDown(Find(w[1]));
                Host.Frames(2);
                foreach (string name in w.Skip(2)) {
                    Host.PointerEnter(Find(name));
                    Host.Frames(2);
                }
                Host.PointerUp();
                break;
            case "swipe":
                // The invariant culture makes "1.5" parse as one and a half on any system locale.
                Swipe(Find(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "back":
                Host.KeyDown(KeyCode.Escape);
                break;
            case "wait":
                // wait returns here, so it does not get the extra StepSeconds run that the other
                // commands get.
                Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return Screen();
            case "focus":
                Host.Focus(w[1] == "on");
                break;
            case "alert":
                // The rest of the line, rejoined with single spaces, is the button label, so
                // labels with spaces work. A label with no matching button only prints a note, and
                // time still advances.
                if (!Alert.Press(string.Join(" ", w.Skip(1)))) Console.WriteLine("No alert button " + string.Join(" ", w.Skip(1)));
                break;
            case "quit":
                // quit returns before the step below, so no simulated time runs after it.
                Application.Quit();
                return "Quit";
            default:
                // An unknown word runs no time and prints no screen.
                return "Unknown command: " + w[0];
        }
        // tap, drag, swipe, back, focus and alert all fall through to here and advance
        // StepSeconds.
        Host.Run(StepSeconds);
        return Screen();
    }

    /// <summary>Presses on a scroll view, drags its content by dx in a few frames, then releases.</summary>
    static void Swipe(GameObject go, float dx) {
        // The ScrollRect is looked for below the object first, then under its parent, and may be
        // null. The pointer starts at (360, 640) and moves dx in five equal steps; dx -720 moves
        // it 144 left per frame. The content is shifted by the same amount each step, when a
        // scroll view was found.
        ScrollRect scroll = go.GetComponentsInChildren<ScrollRect>().FirstOrDefault() ?? go.transform.parent?.GetComponentsInChildren<ScrollRect>().FirstOrDefault();
        Host.MousePosition = new Vector2(360, 640);
        Host.PointerDown(go);
        Host.Frames(2);
        for (int i = 0; i < 5; i++) {
            Host.MousePosition += new Vector2(dx / 5, 0);
            if (scroll != null) scroll.content.anchoredPosition += new Vector2(dx / 5, 0);
            Host.Frames(1);
        }
        Host.PointerUp();
    }

    /// <summary>Each active object that shows text or takes a tap, by its unique name.</summary>
    public static List<(string name, GameObject go)> Items() {
        List<(string, GameObject)> list = new List<(string, GameObject)>();
        Dictionary<string, int> seen = new Dictionary<string, int>();
        // One seen dictionary covers every root, so the second "Ok" found anywhere is listed as
        // "Ok#2" and the third as "Ok#3".
        foreach (GameObject root in Host.Roots().ToList()) Walk(root.transform, list, seen);
        return list;
    }

    static void Walk(Transform t, List<(string, GameObject)> list, Dictionary<string, int> seen) {
        // An inactive object ends the walk for its whole subtree, so activeSelf is enough here.
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        if (Tappable(t.gameObject) || text != null && text.text.Length > 0) {
            // "(Clone)" is stripped so instantiated copies are listed under the plain name.
            string name = t.name.Replace("(Clone)", "");
            seen[name] = seen.TryGetValue(name, out int n) ? n + 1 : 1;
            list.Add((seen[name] == 1 ? name : name + "#" + seen[name], t.gameObject));
        }
        foreach (Transform child in t) Walk(child, list, seen);
    }

    static bool Tappable(GameObject go) {
        return go.GetComponent<Selectable>() != null || go.GetComponent<EventTrigger>() != null;
    }

    public static GameObject Find(string name) {
        // The whole list is rebuilt on each lookup, so a numbered name such as "No#2" depends on
        // the walk order at that moment.
        foreach ((string n, GameObject go) in Items()) if (n == name) return go;
        throw new ArgumentException("Nothing on screen is named " + name);
    }

    public static string Text(string name) {
        // Returns null when the found object has no Text.
        return Find(name).GetComponent<Text>()?.text;
    }

    public static string Screen() {
        StringBuilder sb = new StringBuilder("== " + Host.SceneName + " ==\n");
        foreach ((string name, GameObject go) in Items()) {
            Text text = go.GetComponent<Text>();
            Selectable sel = go.GetComponent<Selectable>();
            // Tappable items print in brackets, toggles add (on) or (off), non-interactable
            // selectables add (disabled), and text is quoted with newlines written as \n. A
            // disabled titled button prints "[Hint] (disabled)", and its Title child follows on
            // its own line.
            sb.Append(Tappable(go) ? "[" + name + "]" : name);
            if (sel is Toggle toggle) sb.Append(toggle.isOn ? " (on)" : " (off)");
            if (sel != null && !sel.interactable) sb.Append(" (disabled)");
            if (text != null) sb.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            sb.Append('\n');
        }
        // Open alerts are listed after the items, one per line, as their ToString gives them.
        foreach (Alert alert in Alert.Open) sb.Append(alert + "\n");
        return sb.ToString();
    }
}
