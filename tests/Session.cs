// Drives the example's scenes the way the start does: typed commands through Example.Player.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Session
    {
        public readonly Player Player;
        public readonly string Save;
        public string Output = "";

        /// <summary>Starts the game; prefs are what the phone holds before the start ("i:4", "f:1.5", "s:text").</summary>
        public Session(string save = null, params (string key, string value)[] prefs)
        {
            Save = save ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            if (prefs.Length > 0)
            {
                Directory.CreateDirectory(Save);
                File.WriteAllText(Path.Combine(Save, "PlayerPrefs.json"), System.Text.Json.JsonSerializer.Serialize(prefs.ToDictionary(p => p.key, p => p.value)));
            }
            Player = new Player(Save);
        }

        /// <summary>Runs typed commands, one a line, and returns what they printed.</summary>
        public string Run(params string[] lines)
        {
            string said = string.Concat(lines.Select(Player.Do));
            Output += said;
            return said;
        }

        /// <summary>From the loading screen into MainScene, as a player does.</summary>
        public Session ToMain() { Run("frames 640", "key Space", "frames 2"); Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); return this; }

        public static GameObject At(string path) => Host.Find(path);
        public static T At<T>(string path) => Host.Find(path).GetComponent<T>();

        public void NoExceptions() => Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Exception"));
    }
}
