using System;
using System.IO;

/// <summary>
/// What the game logs while an action runs (the engine's Debug writes to standard output).
/// </summary>
public static class Log
{
    public static string Capture(Action action)
    {
        TextWriter previous = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(previous); }
        return writer.ToString();
    }
}
