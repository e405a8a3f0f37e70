/*
 * Value type pairing an int Code with a Message, hidden from debugger display.
 */
using System.Diagnostics;

internal struct ErrorInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Code;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string Message;
}
