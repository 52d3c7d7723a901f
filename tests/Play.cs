using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene, the clock and the keys are the engine's, one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start's commands on a scene loaded from scratch, as a player types them.</summary>
static class Play {
    public static string Start(params string[] commands) {
        Program.Begin();
        return Run(commands);
    }

    /// <summary>What the start printed, the engine's log and exceptions included.</summary>
    public static string Run(params string[] commands) {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            foreach (string command in commands) Program.Run(command);
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Row y of the map, x from -1 to 26, as the start's tiles command shows it.</summary>
    public static string[] Row(string map, int y) {
        return Run("tiles " + map + " " + y).Trim().Split(' ');
    }

    public static T Get<T>(string name) {
        return GameObject.Find(name).GetComponent<T>();
    }
}
