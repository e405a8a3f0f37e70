/*
 * Wraps a one-character slice as a CSS delimiter token. The constructor rejects null and any slice
 * whose length is not exactly 1, so GetCharacter and ToString can always read index 0.
 */
using System;

internal sealed class DelimiterToken : IStyleToken, IHasTarget
{
    private readonly StringSlice target;

    internal DelimiterToken(StringSlice parent)
    {
        if (parent == (StringSlice)null)
            throw new ArgumentNullException(StringTable.Lookup(678562232));

        if (parent.GetLength() != 1)
            throw new ArgumentException(StringTable.Lookup(678562229), StringTable.Lookup(678562285));

        target = parent;
    }

    internal char GetCharacter()
    {
        return target[0];
    }

    public StringSlice GetTarget()
    {
        return target;
    }

    public CssTokenType GetTokenType()
    {
        return CssTokenType.DelimToken;
    }

    public override string ToString()
    {
        return GetCharacter().ToString();
    }
}
