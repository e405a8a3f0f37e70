/*
 * Value type grouping a paragraph format key, a format state and a row format scope; its fields
 * are hidden from debugger variable windows.
 */
using System.Diagnostics;

internal struct StateTriple
{
    internal StateTriple(ParagraphFormat3 key, FormatState value, RowFormat scope)
    {
        Key = key;
        Value = value;
        Scope = scope;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ParagraphFormat3 Key;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FormatState Value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal RowFormat Scope;
}
