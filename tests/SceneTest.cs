using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lays out the example's scene on the shipped tables and art, runs it a frame at a time and keeps
/// what the game prints.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter _console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected SceneTest()
    {
        Host.Reset();
        ConfigManager.Instance.ClearData();
        Console.SetOut(Output);
        Scene.Build();
        Run(0.2f);
    }

    public virtual void Dispose()
    {
        Host.Reset();
        ConfigManager.Instance.ClearData();
        Console.SetOut(_console);
    }

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.01f; t += 0.05f)
        {
            Host.Frame(0.05f);
        }
    }

    protected static GameObject Find(string pathUnderMainPanel)
    {
        return GameObject.Find("MainPanel").transform.Find(pathUnderMainPanel).gameObject;
    }

    protected static Transform Model()
    {
        return GameObject.Find("Model").transform.Cast<Transform>().FirstOrDefault(t => t.name != "ModelCamera" && t.gameObject.activeSelf);
    }

    protected int Count(string line)
    {
        return System.Text.RegularExpressions.Regex.Matches(Output.ToString(), System.Text.RegularExpressions.Regex.Escape(line)).Count;
    }

    // Whether the lines appear in this order in what the game printed.
    protected bool Printed(params string[] lines)
    {
        string text = Output.ToString();
        int at = 0;
        foreach (string line in lines)
        {
            at = text.IndexOf(line, at, StringComparison.Ordinal);
            if (at < 0) return false;
            at += line.Length;
        }
        return true;
    }
}
