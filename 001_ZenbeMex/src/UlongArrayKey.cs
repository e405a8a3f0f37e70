/*
 * A key over an array of ulong words. A null array is rejected, both Equals overrides defer to the
 * typed Equals, and the hash combines the key kind with the array.
 */
using System;

internal sealed partial class UlongArrayKey : KeyBase, IEquatable<UlongArrayKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ulong[] words;

    public UlongArrayKey(ulong[] d)
        : this(d, ChunkTag.None)
    {
    }

    public UlongArrayKey(ulong[] d, ChunkTag e)
        : base(KeyKind.UInt64Array, e)
    {
        words = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863633));
    }

    public ulong[] GetWords()
    {
        // Returns the stored array itself, so writing to it changes what the key holds.
        return words;
    }

    public override bool Equals(KeyBase d)
    {
        UlongArrayKey other = d as UlongArrayKey;
        return other != null && Equals(other);
    }

    public override bool Equals(object d)
    {
        UlongArrayKey other = d as UlongArrayKey;
        return other != null && Equals(other);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.dwlw<KeyKind, ulong[]>(aodn(), GetWords());
    }
}
