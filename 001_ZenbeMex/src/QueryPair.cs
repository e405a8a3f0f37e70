/*
 * Pairs two CipherBase4 keys and checks at construction that the first is not private and the
 * second is private, throwing ArgumentException otherwise. Both keys are then held read-only.
 */
using System;

internal sealed class QueryPair
{
    private readonly CipherBase4 primary;
    private readonly CipherBase4 secondary;
    public QueryPair(CipherBase4 primaryKey, CipherBase4 secondaryKey)
    {
        if (primaryKey.IsPrivate())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077967795), StringTable2.Lookup(-2078013584));
        }
        if (!secondaryKey.IsPrivate())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077967819), StringTable2.Lookup(-2078013587));
        }
        primary = primaryKey;
        secondary = secondaryKey;
    }

    public CipherBase4 GetPrimary()
    {
        return primary;
    }

    public CipherBase4 GetSecondary()
    {
        return secondary;
    }
}
