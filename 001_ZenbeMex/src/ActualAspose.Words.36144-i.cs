/*
 * Base for values tied to a CacheEntryData owner: the constructor rejects a null owner and passes
 * the advanced flag on to its base class.
 */
using System;

internal abstract class ValueBase : CipherBase4
{
    private readonly CacheEntryData m_owner;

    internal ValueBase(bool advanced, CacheEntryData owner)
        : base(advanced)
    {
        m_owner = owner ?? throw new ArgumentNullException(StringTable2.Lookup(-2077759748));
    }

    public CacheEntryData Owner()
    {
        return m_owner;
    }
}
