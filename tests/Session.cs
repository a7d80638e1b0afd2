using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the example, driven by the commands a user types, on its own PlayerPrefs
/// file: empty, or holding the given "key=value" entries as an earlier start would have left them.
/// </summary>
public class Session
{
    readonly string prefsFile;
    readonly StringWriter output = new StringWriter();
    readonly Runner runner;

    public Session(params string[] prefs) : this(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"), prefs) { }

    Session(string prefsFile, string[] prefs)
    {
        this.prefsFile = prefsFile;
        if (prefs.Length > 0)
            File.WriteAllLines(prefsFile, prefs.Select(p => p.Split('=')).Select(p => p[0] + "\t" + (p[1].Contains('.') ? "float" : "int") + "\t" + p[1]));
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
        runner = new Runner(output);
    }

    /// <summary>A second start that sees what this one saved.</summary>
    public Session Restart() => new Session(prefsFile, new string[0]);

    /// <summary>What a player does to start the chosen map from the menu.</summary>
    public const string StartMap = "press StartButton\nframes 6\npress ActivateButton\nframes 30";

    /// <summary>A map started from the menu with an owned T-34 and no tutorial.</summary>
    public static Session Map(params string[] prefs)
    {
        Session s = new Session(prefs.Concat(new[] { "GameStartPrefs=2", "T-34=1", "CoinsCount=1000" }).ToArray());
        s.Run("frames 2\n" + StartMap);
        Assert.Equal("Desert", Host.ActiveScene.name);
        return s;
    }

    /// <summary>Runs the commands, one a line, and returns what they printed; no game code may throw.</summary>
    public string Run(string commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in commands.Split('\n'))
            runner.Run(line.Trim());
        string printed = output.ToString();
        Assert.DoesNotContain("Exception", printed);
        Assert.DoesNotContain("error:", printed);
        return printed;
    }

    /// <summary>What `get` prints.</summary>
    public string Get(string target) => Run("get " + target).Trim();

    public float Number(string target) => float.Parse(Get(target), System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>What `show` prints for one object, or null when it is not shown.</summary>
    public string Shown(string name) => Run("show").Split('\n').Select(l => l.TrimEnd('\r'))
        .Where(l => l.StartsWith(name + ": ") || l.StartsWith(name + " = ")).Select(l => l.Substring(name.Length + 2).TrimStart('=', ' ')).FirstOrDefault();

    /// <summary>The saved value of a PlayerPrefs key, 0 when unset.</summary>
    public float Pref(string key) => Run("prefs").Split('\n').Where(l => l.StartsWith(key + " = "))
        .Select(l => float.Parse(l.Substring(key.Length + 3), System.Globalization.CultureInfo.InvariantCulture)).FirstOrDefault();

    public static int Count(string name) => Host.SceneObjects().Count(g => g.name == name && g.activeInHierarchy);
    public static GameObject Find(string name) => Runner.Find(name);
}
