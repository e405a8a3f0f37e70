/*
 * Key of kind Binary that holds a byte array and a tag, with equality limited to other BinaryKey
 * instances and a hash built from the kind and the bytes.
 */
using System;

internal sealed partial class BinaryKey : KeyBase, IEquatable<BinaryKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte[] data;

    public BinaryKey(byte[] data) : this(data, 0) { }

    public BinaryKey(byte[] data, ChunkTag tag) : base(KeyKind.Binary, tag)
    {
        // A null array is rejected here, so ToBytes never returns null.
        this.data = data ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863644));
    }

    public byte[] ToBytes()
    {
        return data;
    }

    public override bool Equals(KeyBase other)
    {
        BinaryKey key = other as BinaryKey;
        return key != null && Equals(key);
    }

    public override bool Equals(object other)
    {
        BinaryKey key = other as BinaryKey;
        return key != null && Equals(key);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.dwlw<KeyKind, byte[]>(aodn(), ToBytes());
    }
}
