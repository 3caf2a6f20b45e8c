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
                if (!File.Exists(Path.Combine(Save, "Game.txt"))) Save = save = Board(0, 1, 0);
                Directory.CreateDirectory(Save);
                var file = Path.Combine(Save, "PlayerPrefs.json");
                var held = File.Exists(file) ? System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(File.ReadAllText(file)) : new();
                foreach (var (key, value) in prefs) held[key] = value;
                File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(held));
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

        /// <summary>Runs typed commands and goes on with the session.</summary>
        public Session Go(params string[] lines) { Run(lines); return this; }

        /// <summary>From the loading screen into MainScene, as a player does.</summary>
        public Session ToMain(bool keepOffline = false)
        {
            Run("frames 640", "key Space", "frames 2");
            Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            if (!keepOffline && Shown("Canvas/OffLinePanel")) Run("click Canvas/OffLinePanel/Frame/TakeBtn");
            return this;
        }

        /// <summary>What a returning player's phone holds: started before today, today's counters.</summary>
        public static (string, string)[] Returning(params (string, string)[] more) => new[]
        {
            ("First", "i:10"), ("Today", "i:" + DateTime.Now.Day), ("LastTime", "s:" + DateTime.Now), ("SingIntime", "s:" + DateTime.Now),
            ("bestLv", "i:1"), ("ChoseCarLv", "i:1"), ("FreeCount", "f:3"), ("TaskFinish", "s:"), ("CarMaxLv", "i:1"), ("CarPortCount", "i:3"),
        }.Where(p => !more.Any(m => m.Item1 == p.Item1)).Concat(more).ToArray();

        /// <summary>A saved board (Game.txt): cars by level and slot name, diamonds, player level and XP.</summary>
        public static string Board(int diamonds, int level, double xp, params (int lv, string cell)[] cars) => Board(0, diamonds, level, xp, cars);

        public static string Board(double income, int diamonds, int level, double xp, params (int lv, string cell)[] cars)
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Game.txt"), "{\"SaveData\":[{\"miaochan\":" + income.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + ",\"zhuanshi\":" + diamonds + ",\"dengji\":" + level
                + ",\"jingyan\":" + xp.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"cars\":["
                + string.Join(",", cars.Select(c => "{\"carLv\":" + c.lv + ",\"posParent\":\"" + c.cell + "\"}")) + "]}]}");
            return dir;
        }

        /// <summary>The level of the car in a slot, 0 for none (a box counts as none).</summary>
        public static int Car(string cell)
        {
            var t = Host.Find("Canvas/CompoundPanel/" + cell).transform;
            return t.childCount == 0 || !t.GetChild(0).CompareTag("item") ? 0 : int.Parse(t.GetChild(0).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        }

        /// <summary>The slots holding something, by name.</summary>
        public static string[] Taken() => Store.Instance.carss.Where(c => c.transform.childCount > 0).Select(c => c.name).ToArray();

        public static bool Shown(string path) => Host.Find(path).activeInHierarchy;

        public static GameObject At(string path) => Host.Find(path);
        public static T At<T>(string path) => Host.Find(path).GetComponent<T>();

        public void NoExceptions() => Assert.False(Host.Logs.Any(l => l.StartsWith("Exception")), string.Join("\n", Host.Logs));
    }
}
