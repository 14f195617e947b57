using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityMyMultiLanguage;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, a fresh save folder and captured output, and drives the
/// scenes of example/ as the host does.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly Log Output = new Log();
    private readonly TextWriter _console = Console.Out;

    protected World()
    {
        Engine.Reset();
        MLManager._Instance = null;
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Console.SetOut(Output);
    }

    /// <summary>
    /// Registers the build's scenes, loads scene 0 and runs one frame, as the host starts.
    /// </summary>
    protected void Start(string build = "game")
    {
        Scenes.Register(build);
        Engine.Boot(0);
        Engine.Frame();
    }

    /// <summary>
    /// Host commands, each followed by one frame.
    /// </summary>
    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static bool Active(string name)
    {
        return Engine.Objects.Any(go => go.name == name && go.activeInHierarchy);
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most five seconds of real time: analytics
    /// get ready on a worker thread, as the Firebase continuation does.
    /// </summary>
    protected bool FramesUntil(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition() && watch.Elapsed.TotalSeconds < 5)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        return condition();
    }

    public void Dispose()
    {
        Console.SetOut(_console);
    }

    /// <summary>
    /// Captured output that a worker thread may write while a test reads it.
    /// </summary>
    protected sealed class Log : StringWriter
    {
        public override void Write(char value) { lock (this) base.Write(value); }
        public override void Write(string value) { lock (this) base.Write(value); }
        public override void Write(char[] buffer, int index, int count) { lock (this) base.Write(buffer, index, count); }
        public override string ToString() { lock (this) return base.ToString(); }
    }
}
