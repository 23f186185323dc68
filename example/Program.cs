using System;
using EduUtils.Interface;

/// <summary>
/// The host's part: builds a game's scene and plays it from commands on standard input.
/// Usage: dotnet run --project example -- Game [difficulty]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("Usage: dotnet run --project example -- <Game> [difficulty]");
            Console.WriteLine("Games: " + string.Join(", ", Host.Games()));
            return 1;
        }
        int difficulty = args.Length > 1 ? int.Parse(args[1]) : 0;
        if (!Host.Start(args[0], difficulty))
        {
            Console.WriteLine("Unknown game: " + args[0]);
            return 1;
        }
        string line;
        while (MainGameScript.Result == -1 && (line = Console.ReadLine()) != null)
        {
            Host.Execute(line);
        }
        if (MainGameScript.Result == -1)
        {
            Console.WriteLine("no result yet");
        }
        return 0;
    }
}
