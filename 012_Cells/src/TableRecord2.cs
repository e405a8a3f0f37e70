/*
 * A plain record of table fields. The two helpers split Kind 4 entries by whether Reference equals
 * 0xffff, and both return false for any other Kind.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal sealed class TableRecord2
{
    internal byte Kind;
    internal ushort Index;
    internal ushort Reference;
    internal bool IsSet;
    internal byte Option;
    internal string Label;

    internal bool HasMarker()
    {
        return ((this.Kind == 4) && (this.Reference == 0xffff));
    }

    internal bool HasNoMarker()
    {
        return ((this.Kind == 4) && (this.Reference != 0xffff));
    }
}
