// The host's part: runs frames on game time and turns typed commands into the input that the
// toolkit would raise (gaze, touch, grab) and the calls that other callers would make.
using System;
using System.Globalization;
using System.Linq;
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// The one interactable that has focus now, or null; Focus and Unfocus keep at most one
    /// focused, so the toolkit sees a focus leave before the next one arrives.
    /// </summary>
    Interactable focused;

    /// <summary>Runs one command; false once the app has quit.</summary>
    public bool Execute(string line)
    {
        var words = line.Trim().Split(' ', 2);
        // Blank lines and lines starting with # are skipped without advancing a frame.
        if (words[0] == "" || words[0].StartsWith("#")) return true;
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            // A bad command, or a path that names no object, throws an ArgumentException; it is
            // printed in parentheses and the run goes on.
            Run(words[0], rest);
        }
        catch (ArgumentException e)
        {
            Console.WriteLine("(" + e.Message + ")");
        }
        // Every other command, even a failed one, is followed by one 0.02 s frame, and a quit is
        // only noticed after that frame.
        EngineLoop.RunFrame(0.02f);
        return !EngineLoop.quitRequested;
    }

    void Run(string command, string rest)
    {
        switch (command)
        {
            case "wait":
                EngineLoop.Run(Number(rest));
                break;
            case "focus":
                Focus(Find(rest, true));
                break;
            case "unfocus":
                Unfocus();
                break;
            case "press":
                Press(rest, 0.1f);
                break;
            case "hold":
                // The seconds are the last word, so the path may hold spaces: "hold
                // Canvas/Windows/NormalRun/Step_1/Sure 2" presses Sure for 2 s. With no space,
                // Substring throws ArgumentOutOfRangeException, an ArgumentException, which is
                // reported.
                int split = rest.LastIndexOf(' ');
                Press(rest.Substring(0, split), Number(rest.Substring(split + 1)));
                break;
            case "move":
                Move(rest);
                break;
            case "qr":
                ListenerFrameComponent.Instance.envMoveSceneComponent.SetScanQrCodePos(Vector(rest.Split(' ')));
                break;
            case "show":
                // Matches the window's class name, as "show PracticeMode".
                GameObject.AllObjects().SelectMany(g => g.GetComponents<BaseWindow>()).First(w => w.GetType().Name == rest).ShowThisView();
                break;
            case "look":
                Console.WriteLine(Look(rest));
                break;
            default:
                throw new ArgumentException("unknown command: " + command);
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static Vector3 Vector(string[] xyz) => new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2]));

    /// <summary>The object at a path from a root object, "Canvas/Windows/ModelSelect/Offline".</summary>
    static GameObject Find(string path, bool forInput)
    {
        var parts = path.Split('/', 2);
        // The first segment names a parentless object and the rest is searched below it:
        // "Canvas/Windows/ModelSelect/Offline" finds Canvas, then Windows/ModelSelect/Offline
        // under it.
        var root = GameObject.AllObjects().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]);
        var target = parts.Length == 1 ? root?.transform : root?.transform.Find(parts[1]);
        if (target == null) throw new ArgumentException("no object at " + path);
        // For input, an unreachable target gives null, and Focus, Press and Move then do nothing
        // beyond the printed note.
        if (forInput && !Reachable(target.gameObject)) return null;
        return target.gameObject;
    }

    /// <summary>Input reaches an object active in the hierarchy whose collider, if any, is enabled.</summary>
    static bool Reachable(GameObject target)
    {
        var collider = target.GetComponent<BoxCollider>();
        bool reachable = target.activeInHierarchy && (collider == null || collider.enabled);
        if (!reachable) Console.WriteLine("(input does not reach " + target.name + ")");
        return reachable;
    }

    void Focus(GameObject target)
    {
        var interactable = target?.GetComponent<Interactable>();
        // Objects without an Interactable are ignored, and focusing the focused one again raises
        // no second focus.
        if (interactable == null || interactable == focused) return;
        Unfocus();
        focused = interactable;
        interactable.Focus();
    }

    void Unfocus()
    {
        if (focused != null) focused.Unfocus();
        focused = null;
    }

    void Press(string path, float seconds)
    {
        var target = Find(path, true);
        if (target == null) return;
        // Focus comes before the press, and the button stays pressed for the given game time
        // before it is released.
        Focus(target);
        var button = target.GetComponent<PressableButtonHoloLens2>();
        button.Press();
        EngineLoop.Run(seconds);
        button.Release();
    }

    void Move(string args)
    {
        var words = args.Split(' ');
        // All but the last three words form the path, so "move Devices/hrq_jz 0 0.2 0" sets
        // hrq_jz's local position to (0, 0.2, 0).
        var target = Find(string.Join(" ", words.Take(words.Length - 3)), true);
        if (target == null) return;
        var manipulator = target.GetComponent<Microsoft.MixedReality.Toolkit.UI.ObjectManipulator>();
        // A part with no ObjectManipulator can still be moved; only a disabled one refuses the
        // grab.
        if (manipulator != null && !manipulator.enabled)
        {
            Console.WriteLine("(" + target.name + " cannot be grabbed)");
            return;
        }
        var interactable = target.GetComponent<Interactable>();
        // The press and the release around the jump stand for a grab starting and ending, so
        // listeners see both.
        interactable.Press();
        target.transform.localPosition = Vector(words.Skip(words.Length - 3).ToArray());
        interactable.Release();
    }

    static string Look(string path)
    {
        // Inspection ignores reachability, so inactive objects can be read too.
        var target = Find(path, false);
        string text = target.GetComponent<Text>()?.text ?? target.GetComponent<TMP_Text>()?.text;
        var t = target.transform;
        string look = string.Format(CultureInfo.InvariantCulture, "{0}: {1}{2} pos {3} rot {4} scale {5}", path,
            target.activeInHierarchy ? "active" : "inactive", text == null ? "" : " \"" + text + "\"",
            t.position, t.eulerAngles, t.localScale);
        // Below an object without text of its own, the texts that show, as a bubble list's.
        if (text == null)
            foreach (var shown in target.GetComponentsInChildren<Text>().Where(x => x.text != ""))
                look += "\n  " + shown.transform.parent.name + "/" + shown.name + ": \"" + shown.text + "\"";
        return look;
    }
}
