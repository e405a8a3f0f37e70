/*
 * Writes error and debug messages to the standard error stream as an optional category prefix, the
 * formatted message and a closing string from the string table. The debug form writes one more
 * string-table entry before the message. The overloads that also take a source object do nothing.
 * No method uses the sink argument.
 */
using System;
using System.IO;

internal sealed class ConsoleLogger
{
    public ConsoleLogger()
    {
    }

    public void LogError(ByteSink2 sink, string category, string format, object[] args)
    {
        TextWriter error = Console.Error;
        // A null category skips only the prefix, and the message is still written.
        if (category != null)
        {
            error.Write(StringTable2.Lookup(-2076248345), (object)category);
        }
        // The args fill the placeholders in format as composite formatting arguments.
        error.Write(format, args);
        error.Write(StringTable2.Lookup(-2076895631));
    }

    public void LogError(ByteSink2 sink, object source, string category, string format, object[] args)
    {
    }

    public void LogDebug(ByteSink2 sink, string category, string format, object[] args)
    {
        TextWriter error = Console.Error;
        if (category != null)
        {
            error.Write(StringTable2.Lookup(-2076248345), (object)category);
        }
        error.Write(StringTable2.Lookup(-2076486605));
        error.Write(format, args);
        error.Write(StringTable2.Lookup(-2076895631));
    }

    public void LogDebug(ByteSink2 sink, object source, string category, string format, object[] args)
    {
    }
}
