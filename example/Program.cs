using System;

/// <summary>
/// Loads the scene "Menu" and runs the commands read from standard input until the input ends or
/// the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Runner runner = new Runner(Console.Out);
        string line;
        while (!runner.Quit && (line = Console.ReadLine()) != null)
        {
            runner.Run(line);
        }
    }
}
