using System;
using UnityEngine;

/// <summary>The start: dotnet run --project example -- [SAVE_FOLDER], then commands on standard input.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host();
        host.Start(args.Length > 0 ? args[0] : "save");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            host.Run(line);
        }
    }
}
