/*
 * Exception type carrying a private token and a detail string, both hidden from the debugger.
 */
using System;
using System.Diagnostics;

internal sealed class ParseException : Exception
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string token;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string detail;
}
