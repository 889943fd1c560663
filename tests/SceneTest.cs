using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>A fresh scene on a fresh data folder, driven through the host like a user.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "drill-test-" + Guid.NewGuid());
    protected Host host;
    readonly List<string> log = new List<string>();

    protected SceneTest() => Build();

    /// <summary>Where score records go; no platform listens there unless a test starts one.</summary>
    protected virtual string PlatformUrl => "http://localhost:1/";

    public virtual void Dispose()
    {
        Debug.Sink = Console.WriteLine;
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }

    protected void Build()
    {
        Debug.Sink = log.Add;
        DrillScene.Build(dataDir, PlatformUrl);
        host = new Host();
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines) host.Execute(line);
    }

    /// <summary>How many times the intro narration has played to its end.</summary>
    protected int IntrosPlayed => log.Count(l => l == "[warning] Audio playback finished!");

    protected static GameObject At(string path)
    {
        var parts = path.Split('/', 2);
        var root = GameObject.AllObjects().First(g => g.transform.parent == null && g.name == parts[0]);
        return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
    }

    protected static bool Shown(string path) => At(path).activeInHierarchy;

    protected static string Text(string path) => At(path).GetComponent<TMP_Text>().text;

    /// <summary>A placement label as a number; the labels are written with the current culture.</summary>
    protected static float Number(string path) => float.Parse(Text(path), CultureInfo.CurrentCulture);

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Xunit.Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
}
