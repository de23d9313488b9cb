/*
 * A reader thread feeds console lines into a blocking queue while the main thread builds the scene
 * once and then steps the host frame by frame. Between frames the queued lines are drained, and
 * Run parses each one into a bridge call, a touch, a pause or resume, or a printout of the screen.
 * Touch and Screen find objects by the names Scene gives them, such as MainPanel, Canvas and
 * Model, so renaming objects there breaks these commands. The loop ends only when input has ended
 * and every queued line has been taken.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using cc.selvirel.rtv.u3d;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds the scene, runs 30 frames a second in real time and turns each input line
/// into what the box would deliver. End of input ends the run.
/// </summary>
public static class Program
{
    private const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scene.Build();
        // Console.ReadLine blocks, so reading runs on its own thread and frames keep running while
        // nothing is typed.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            // Marking the queue complete at end of input lets IsCompleted turn true once the lines
            // still queued have been run.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        while (!lines.IsCompleted)
        {
            // Each frame is given the fixed step of 1/30 s, not the time that really passed.
            UnityEngine.Host.Frame(FrameTime);
            frame++;
            // The target time is counted from the start rather than from the last frame, so
            // lateness does not add up. For example, at frame 30 the target is 1000 ms; with 980
            // ms elapsed it sleeps 20. When behind, wait is zero or less and frames run back to
            // back until caught up.
            int wait = (int)(frame * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
            // Input typed ahead waits until the game has run its first half second, as the box only
            // reports once the app is up.
            string line;
            while (frame > 15 && lines.TryTake(out line)) Run(line);
        }
    }

    public static void Run(string line)
    {
        // Words are split on spaces with empty entries dropped, so extra spaces are harmless, but
        // no argument can hold a space. Words past those a command reads are ignored.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // With only the command word, arg is null and is passed on as null.
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "track":
                U3DBridge.Track(arg);
                break;
            case "key":
                U3DBridge.Key(arg);
                break;
            case "send":
                // A missing method or argument word is passed as null.
                U3DBridge.UnitySendMessage(arg, words.Length > 2 ? words[2] : null, words.Length > 3 ? words[3] : null);
                break;
            case "down":
            case "up":
                // The word after down or up is a path below MainPanel, for example "down Btns/OK".
                Touch(arg, words[0] == "down");
                break;
            case "pause":
            case "resume":
                // "pause" passes true and "resume" passes false.
                UnityEngine.Host.Pause(words[0] == "pause");
                break;
            case "screen":
                Screen();
                break;
            default:
                Console.WriteLine("commands: track MESSAGE, key CODE, send OBJECT METHOD [ARG], down PATH, up PATH, pause, resume, screen");
                break;
        }
    }

    // A touch on a button under MainPanel, which only a shown button receives.
    private static void Touch(string path, bool down)
    {
        // A null path is searched as the empty string.
        Transform button = GameObject.Find("MainPanel") == null ? null : GameObject.Find("MainPanel").transform.Find(path ?? string.Empty);
        // activeInHierarchy counts a button under a hidden parent as off screen. Btns starts
        // hidden, so "down Btns/OK" only prints the message until the game shows it.
        EventTrigger trigger = button == null || !button.gameObject.activeInHierarchy ? null : button.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            Console.WriteLine("no button on screen at " + path);
        }
        else if (down)
        {
            trigger.OnPointerDown(new PointerEventData());
        }
        else
        {
            trigger.OnPointerUp(new PointerEventData());
        }
    }

    // What the screen shows: the UI under Canvas and the 3D objects under Model.
    private static void Screen()
    {
        Console.WriteLine("screen:");
        GameObject canvas = GameObject.Find("Canvas");
        // The empty path makes "Canvas" the first segment of every printed path.
        if (canvas != null) PrintUI(canvas.transform, string.Empty);
        GameObject model = GameObject.Find("Model");
        if (model == null) return;
        Console.WriteLine("model:");
        foreach (Transform child in model.transform)
        {
            // Only the direct children of Model that are active themselves are printed, and the
            // camera is left out.
            if (child.gameObject.activeSelf && child.name != "ModelCamera") PrintModel(child, "  ");
        }
    }

    private static void PrintUI(Transform t, string path)
    {
        // An inactive object returns before its children are visited, so its whole subtree is
        // hidden. Model is skipped here because Screen prints it in its own section.
        if (!t.gameObject.activeSelf || t.name == "Model") return;
        // Paths build up one level at a time, for example Canvas, then Canvas/LowPanel, then
        // Canvas/LowPanel/MainPanel/BG.
        path = path.Length == 0 ? t.name : path + "/" + t.name;
        Graphic graphic = t.GetComponent<Graphic>();
        // Carriage returns are removed and line feeds become spaces, so a multi-line text prints
        // on one line.
        string shown = graphic is Text text ? "text \"" + (text.text ?? string.Empty).Replace("\r", string.Empty).Replace("\n", " ").Trim() + "\""
            : graphic is RawImage raw ? "texture " + (raw.texture == null ? "none" : raw.texture.name)
            : graphic is Image image ? "sprite " + (image.sprite == null ? "none" : image.sprite.name)
            : null;
        if (shown != null)
        {
            // Alpha is printed only when below 1, with two decimals. The food image, which starts
            // transparent, prints "alpha 0.00".
            string alpha = graphic.color.a < 1 ? string.Format(" alpha {0:F2}", graphic.color.a) : string.Empty;
            // The common prefix is dropped, so Canvas/LowPanel/MainPanel/BG prints as
            // MainPanel/BG.
            Console.WriteLine("  " + path.Replace("Canvas/LowPanel/", string.Empty) + ": " + shown + alpha);
        }
        foreach (Transform child in t) PrintUI(child, path);
    }

    private static void PrintModel(Transform t, string indent)
    {
        // Position, rotation and scale are local, that is, relative to the parent.
        Console.WriteLine(indent + t.name + " at " + t.localPosition + " turned " + t.localEulerAngles + " scale " + t.localScale);
        foreach (Transform child in t.Cast<Transform>().Where(c => c.gameObject.activeSelf)) PrintModel(child, indent + "  ");
    }
}
