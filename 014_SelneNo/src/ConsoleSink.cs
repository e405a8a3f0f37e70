/*
 * IDitherer implementation that always reports itself enabled and visible and prints both info and
 * error messages as lines on standard output.
 */
using System;

/// <summary>
/// Writes messages to the console.
/// </summary>
internal sealed class ConsoleSink : IDitherer
{
    public ConsoleSink()
    {
    }

    public bool IsEnabled
    {
        get { return true; }
    }

    public bool IsVisible
    {
        get { return true; }
    }

    public void WriteInfo(string message)
    {
        Console.Out.WriteLine(message);
    }

    public void WriteError(string message)
    {
        // Errors also go to Console.Out, not Console.Error.
        Console.Out.WriteLine(message);
    }
}
