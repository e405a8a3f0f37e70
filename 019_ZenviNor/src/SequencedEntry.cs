/*
 * Pairs a fixed key with its own IntSeptet and a settable 64-bit sequence number. The sequence is
 * 0 unless given. GetItems returns the same instance on every call.
 */
using sy = System;

internal sealed class SequencedEntry
{
    private readonly EquatableKey _key;
    private readonly IntSeptet _items;
    private ulong _sequence;

    internal SequencedEntry(EquatableKey key)
    {
        _key = key;
        _items = new IntSeptet();
    }

    internal SequencedEntry(EquatableKey key, ulong offset)
    {
        _key = key;
        _items = new IntSeptet();

        SetSequence(offset);
    }

    public EquatableKey GetKey()
    {
        return _key;
    }

    public IntSeptet GetItems()
    {
        return _items;
    }

    public sy.UInt64 GetSequence()
    {
        return _sequence;
    }

    public void SetSequence(sy.UInt64 offset)
    {
        _sequence = offset;
    }
}
