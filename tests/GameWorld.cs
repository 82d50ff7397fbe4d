using System;
using System.IO;
using UnityEngine;

/// The game as the start builds it, on a fresh save folder, driven by the player's typed commands.
public sealed class GameWorld : IDisposable
{
    /// <summary>
    /// Collects everything the game prints. Run returns only the part after its own start point.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Kept so Dispose can put the process console back.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// A unique folder per world, so tests never read each other's saves.
    /// </summary>
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// A new world with nothing saved; boot runs the scene's first second unless told not to.
    public GameWorld(bool boot = true)
    {
        Player.Reset();
        Directory.CreateDirectory(SaveFolder);
        // Points saving at the fresh folder. Anything saved before Boot is what the scene will
        // load.
        Application.persistentDataPath = SaveFolder;
        Console.SetOut(output);
        if (boot)
        {
            Boot();
        }
    }

    public void Boot()
    {
        GameMain.BuildScene();
        Player.RunSeconds(1f);
    }

    /// Runs typed commands, one a line; returns what they printed.
    public string Run(params string[] commands)
    {
        // Earlier output stays in the buffer. Only text written by these commands is returned.
        int start = output.GetStringBuilder().Length;
        foreach (var command in commands)
        {
            Player.Command(command);
        }
        return output.ToString().Substring(start);
    }

    /// What the screen shows now.
    public string Screen
    {
        get { return Player.Show(); }
    }

    /// <summary>
    /// Read from disk on each get, so it reflects the last save, not the live player.
    /// </summary>
    public PlayerModelMaster Saved
    {
        get
        {
            PlayerModelMaster model;
            SerializeHelper.Load(out model, PlayerModelMaster.FileName(), null);
            return model;
        }
    }

    public void Dispose()
    {
        // Resets the static player before the folder it saved into is deleted.
        Player.Reset();
        Console.SetOut(console);
        Directory.Delete(SaveFolder, true);
    }
}
