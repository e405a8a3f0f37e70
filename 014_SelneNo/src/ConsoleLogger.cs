using System;

/// <summary>
/// Writes each message passed to either string method as a line to standard output, and reports
/// itself as both readable and writable.
/// </summary>
internal sealed class ConsoleLogger : IPathHolder
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReadable() => true;

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsWritable() => true;

    public void SetSourcePath(string message)
    {
        Console.Out.WriteLine(message);
    }

    public void __n10adac1c2b4c157d169e940b(string message)
    {
        Console.Out.WriteLine(message);
    }
}
