/*
 * Message sink that is always enabled and visible and writes both labels and tags as separate
 * lines to standard output.
 */
using System;
using System.Runtime.CompilerServices;

#pragma warning disable 1591

internal sealed class ConsoleLogger : ILabeled2
{
    [SpecialName]
    public bool IsEnabled ()
    {
        return true;
    }

    [SpecialName]
    public bool IsVisible ()
    {
        return true;
    }

    public void SetLabel (string message)
    {
        Console.Out.WriteLine(message);
    }

    public void SetTag (string message)
    {
        Console.Out.WriteLine(message);
    }
}
