// The start: does the engine's part (builds the scenes and prefabs in code, loads scene 0) and
// reads typed commands that stand for what a player does on the phone.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
            for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--save") save = args[i + 1];
            var player = new Player(save);
            string line;
            while (!player.Quit && (line = Console.ReadLine()) != null)
                Console.Write(player.Do(line));
            player.Do("quit");
        }
    }
}
