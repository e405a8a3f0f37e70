/*
 * A logger whose error, warning and trace methods discard everything; the shared Instance serves
 * where a logger is required but no output is wanted.
 */
using System;
using System.Diagnostics;
using GalnoRas.Annotation.Logging;

internal sealed class NullLogger3 : ILogger
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly NullLogger3 Instance = new NullLogger3();

    public void Error(string message, Exception exception)
    {
    }

    public void Warning(string message)
    {
    }

    public void Trace(string message)
    {
    }
}
