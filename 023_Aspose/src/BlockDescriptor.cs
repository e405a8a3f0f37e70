/*
 * Holds a block's token, size, entry array and payload on top of the base block state, with value
 * equality over all of them.
 */
using System;

internal sealed class BlockDescriptor : BlockBase3
{
    private DisplayMode token;

    private uint size;

    private BlockEntry[] entries;

    private byte[] payload;

    /// <summary>
    /// Only the two values taken from other are copied through the base setters; token, size,
    /// entries and payload start at their defaults.
    /// </summary>
    internal BlockDescriptor(BlockBase3 other) : base(other)
    {
        base.d(other.d());
        base.d(other.ksy());
    }

    internal DisplayMode GetToken()
    {
        return token;
    }

    internal void SetToken(DisplayMode value)
    {
        token = value;
    }

    internal uint GetSize()
    {
        return this.size;
    }

    internal void SetSize(uint value)
    {
        this.size = value;
    }

    internal BlockEntry[] GetEntries()
    {
        return this.entries;
    }

    internal void SetEntries(BlockEntry[] value)
    {
        this.entries = value;
    }

    internal byte[] GetPayload()
    {
        return this.payload;
    }

    internal void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    /// <summary>
    /// Arrays are compared through ArrayComparer rather than by reference identity.
    /// </summary>
    protected bool IsEqualTo(BlockDescriptor other)
    {
        return base.d((BlockBase3)other) && object.Equals(token, other.token) && this.size == other.size && ArrayComparer.d<BlockEntry>(this.entries, other.entries) && ArrayComparer.d<byte>(this.payload, other.payload);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        // Requires the exact runtime type before casting, so the cast to BlockDescriptor cannot
        // fail.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((BlockDescriptor)obj);
    }

    public override int GetHashCode()
    {
        // Folds each field in with multiply-by-397 and XOR; a null token or array contributes 0.
        // Arrays enter by their elements, as IsEqualTo compares them.
        return (((base.GetHashCode() * 397 ^ (token != null ? token.GetHashCode() : 0)) * 397 ^ (int)this.size) * 397 ^ ContentHash(entries)) * 397 ^ ContentHash(payload);
    }

    private static int ContentHash<T>(T[] array)
    {
        int hash = 0;
        if (array != null)
        {
            foreach (T item in array)
            {
                hash = unchecked(hash * 397 ^ (item != null ? item.GetHashCode() : 0));
            }
        }
        return hash;
    }
}
