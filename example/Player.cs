// The typed commands of the start, one a line: frames N, click PATH, drop FROM TO, drag PATH DX DY,
// hold, release, swipe X1 Y1 X2 Y2, key NAME, type PATH TEXT, screen, quit. A PATH is object names
// or child indexes from a root object, split by '/'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Player wraps the host engine. Its constructor registers the three scenes and the prefab
    /// resolver, and Do turns one typed line into host input and frames, returning any text the
    /// command produced.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Quit is set only by the quit command. After that, Do returns an empty string for every
        /// line, and Program's read loop stops.
        /// </summary>
        public bool Quit { get; private set; }

        /// <summary>Sets the engine up with the game's scenes and prefabs and loads scene 0.</summary>
        public Player(string saveFolder)
        {
            // Reset comes first and Start last, so the save folder, the scenes and the resolver
            // are all in place before anything loads.
            Host.Reset(saveFolder);
            Host.AddScene("Loading", Scenes.Loading);
            Host.AddScene("MainScene", Scenes.MainScene);
            Host.AddScene("Game", Race.Scene);
            Host.SetPrefabs(Prefabs.Resolve);
            Host.Start();
        }

        public string Do(string line)
        {
            // Removing empty entries means repeated spaces never produce empty words.
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || Quit) return "";
            // The log count is taken before the command runs, so only lines logged during it are
            // reported. Lines starting with "Log:" are dropped from the output.
            int logs = Host.Logs.Count;
            string said = Run(w);
            foreach (var l in Host.Logs.Skip(logs).Where(l => !l.StartsWith("Log:"))) said += l + "\n";
            return said;
        }

        string Run(string[] w)
        {
            // The invariant culture makes "1.5" parse the same way on any machine locale.
            float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            // A path that finds nothing throws ArgumentException, which the catch below turns into
            // a "mistyped" reply.
            GameObject At(int i) => Host.Find(w[i]) ?? throw new ArgumentException("no object at " + w[i]);
            try
            {
                switch (w[0])
                {
                    case "frames": Host.Frames(int.Parse(w[1])); return "";
                    // A tap that lands is followed by one frame so its effects run before the
                    // reply is built.
                    case "click": if (!Host.Click(At(1))) return "not tappable: " + w[1] + "\n"; Host.Frames(1); return "";
                    case "drop": Host.Drop(At(1), At(2)); Host.Frames(1); return "";
                    case "drag": Host.Drag(At(1), F(2), F(3)); Host.Frames(1); return "";
                    case "hold": Host.Hold(); Host.Frames(1); return "";
                    case "release": Host.Release(); Host.Frames(1); return "";
                    case "swipe":
                        Host.PointerAt(F(1), F(2)); Host.Hold(); Host.Frames(1);
                        // The swipe moves in 10 equal steps with one frame each. From (100, 200)
                        // to (300, 200), step 5 is at 100 + 200*5/10 = 200. Afterwards the pointer
                        // is parked at (540, 600).
                        for (int i = 1; i <= 10; i++) { Host.PointerAt(F(1) + (F(3) - F(1)) * i / 10, F(2) + (F(4) - F(2)) * i / 10); Host.Frames(1); }
                        Host.Release(); Host.Frames(1); Host.PointerAt(540, 600); return "";
                    // Key names are matched without regard to case. An unknown name throws
                    // ArgumentException, which becomes "mistyped".
                    case "key": Host.Key(Enum.Parse<KeyCode>(w[1], true)); Host.Frames(1); return "";
                    // All words after the path are joined with single spaces, and no frame is run.
                    case "type": At(1).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); return "";
                    case "screen": return Screen();
                    case "quit": Quit = true; Application.Quit(); return "";
                    default: return "unknown command: " + w[0] + "\n";
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                // Only bad arguments, missing words and unparsable numbers become a message here;
                // any other exception leaves Run.
                return "mistyped: " + string.Join(" ", w) + " (" + e.Message + ")\n";
            }
        }

        static string Screen()
        {
            // The output lists the active scene's name, then one line per object with an enabled,
            // non-empty Text. Newlines inside a text are shown as " / ".
            var s = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
            foreach (var g in Host.Objects())
            {
                var t = g.GetComponent<Text>();
                if (t == null || !t.enabled || t.text == "") continue;
                s.Append(PathOf(g.transform)).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
            }
            return s.ToString();
        }

        /// <summary>
        /// The path is built recursively up to the root. A Money label under TopBar under a root
        /// named R gives "R/TopBar/Money".
        /// </summary>
        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
