// The start: plays Unity's part for the game. It registers the scenes (0 the main menu, 1 the clown
// level, 2 the same level for the dino bots) and the Resources, loads scene 0, then runs the
// player's commands, one a line, from standard input or from a file named on the command line,
// printing every log line.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Application.logMessageReceived += (condition, stackTrace, type) => Console.WriteLine(Commands.FormatLog(condition, stackTrace, type));
            World.Setup();
            Host.LoadScene(0);
            Host.Frame();
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            Commands commands = new Commands();
            string line;
            while (!Host.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                if (args.Length > 0) Console.WriteLine("> " + line);
                string output = commands.Run(line);
                if (output.Length > 0) Console.Write(output);
            }
            return 0;
        }
    }
}
