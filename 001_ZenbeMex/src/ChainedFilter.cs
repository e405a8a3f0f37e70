/*
 * Wraps one inner node and records in kind which public constructor built it: 0 for a HeaderBlock
 * of the given length, 1 for a ValueCollection2 made from a two-character text, and 2 for a
 * caller's Marker. The private constructor sets both fields directly.
 */
using System;

internal sealed class ChainedFilter : NodeBase2, Asn1Tagged
{
    private readonly int kind;

    private readonly NodeBase2 inner;

    private ChainedFilter(int kind, NodeBase2 inner)
    {
        this.kind = kind;
        this.inner = inner;
    }

    public ChainedFilter(int length)
    {
        kind = 0;
        inner = new HeaderBlock(length);
    }

    public ChainedFilter(bool isDirect, string text)
    {
        // Any text that is not exactly two characters long is rejected here, and a null text
        // throws NullReferenceException at Length.
        if (text.Length != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077943642), StringTable2.Lookup(-2077943553));
        }

        ByteToken token = new ByteToken(text, true);
        ValueCollection2 values;
        if (isDirect)
        {
            values = new ValueCollection2(token);
        }
        else
        {
            values = new ValueCollection2(FontSource.Default, token);
        }

        kind = 1;
        inner = values;
    }

    public ChainedFilter(Marker marker)
    {
        kind = 2;
        inner = marker ?? throw new ArgumentNullException(StringTable2.Lookup(-2077943564));
    }
}
