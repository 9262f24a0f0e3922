// The start of the game here: launches it, then reads the player's commands from standard input.
using System;
using System.Globalization;

public static class Program
{
    public static void Main(string[] args)
    {
        int? seed = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seed")
            {
                seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
        }
        Console.WriteLine("> " + Commands.Help);
        Commands.Launch(seed);
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line))
        {
        }
    }
}
