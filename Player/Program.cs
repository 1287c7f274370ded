using System;

/// <summary>The console start: opens scIntro, then runs one typed command a line from standard input.</summary>
public static class Program
{
    public static int Main()
    {
        Commands.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Commands.Execute(line, Console.Out)) break;
        return 0;
    }
}
