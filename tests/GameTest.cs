using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty world, a fresh save folder and a new SaveManager, and drives the
/// scene the host builds with the host's own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "hexgame-" + Guid.NewGuid().ToString("N"));
    protected Scene Scene;

    protected GameTest()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = SaveFolder;
        ResetSaveManager();
        UnityEngine.Random.InitState(1);
    }

    protected static void ResetSaveManager()
    {
        typeof(SaveManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    protected static SaveManager Save { get { return SaveManager.GetInstance(); } }

    /// <summary>Builds the scene and waits out the splash, as a player would.</summary>
    protected void Start()
    {
        Scene = Scene.Build();
        Run("wait 4");
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Execute(line);
        }
    }

    protected static void Tap(float x, float y)
    {
        Run("down " + x + " " + y, "up " + x + " " + y, "wait 0.5");
    }

    /// <summary>The first active object of that name, or null.</summary>
    protected static GameObject Find(string name)
    {
        return PlayerLoop.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    protected static HexController[] Cells
    {
        get { return PlayerLoop.Objects.Select(o => o.GetComponent<HexController>()).Where(c => c != null).ToArray(); }
    }

    /// <summary>What the game prints while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        if (Directory.Exists(SaveFolder))
        {
            Directory.Delete(SaveFolder, true);
        }
    }
}
