using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the game through the start's scene table, with its own save folder.</summary>
public sealed class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    public readonly Player Player;
    public readonly string Folder;

    /// <summary>Seed runs against the fresh save folder before the scene loads.</summary>
    public Game(string scene = "GameScene", Action seed = null, string folder = null)
    {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "dove-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("DOVE_DATA_PATH", Folder);
        if (seed != null)
        {
            seed();
            ObscuredPrefs.Save();
        }
        Player = new Player(output);
        Player.Start(scene);
        Engine.Step();
        Player.Report(false);
        output.GetStringBuilder().Clear();
    }

    /// <summary>Runs one command of the start and returns what it printed.</summary>
    public string Run(string command)
    {
        output.GetStringBuilder().Clear();
        Player.Run(command);
        return output.ToString();
    }

    public T Get<T>() where T : Component { return Scenes.Find<T>(); }

    public void Dispose() { }
}
