/*
 * Record holding a count, a FontObject array and raw bytes, with value equality over the base
 * record and all three fields.
 */
using System;

internal sealed class ArrayRecord : WrapperBase
{
    private uint count;

    private FontObject[] items;

    private byte[] data;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayRecord" /> class.
    /// </summary>
    /// <param name="header">The header.</param>
    internal ArrayRecord(Record2 header)
        : base(header)
    {
    }

    internal uint GetCount()
    {
        return this.count;
    }

    internal void SetCount(uint value)
    {
        this.count = value;
    }

    internal FontObject[] GetItems()
    {
        return this.items;
    }

    internal void SetItems(FontObject[] value)
    {
        this.items = value;
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal void SetData(byte[] value)
    {
        this.data = value;
    }

    protected bool Equals(ArrayRecord other)
    {
        // items and data are compared through ArrayComparer.d, after base.d compares the header
        // part.
        return
            base.d((Record2)other)
            && this.count == other.count
            && ArrayComparer.d<FontObject>(this.items, other.items)
            && ArrayComparer.d<byte>(this.data, other.data);
    }

    public override bool Equals(object value)
    {
        if (value == null)
            return false;

        if (object.ReferenceEquals(this, value))
            return true;

        // The exact-type check means only another ArrayRecord can be equal.
        if (value.GetType() != this.GetType())
            return false;

        return this.Equals((ArrayRecord)value);
    }

    public override int GetHashCode()
    {
        // Combines the parts with a multiply-by-397 and XOR chain; arrays enter by their elements,
        // as Equals compares them, and null arrays contribute 0.
        return ((base.GetHashCode() * 397
            ^ (int)this.count) * 397
            ^ ContentHash(this.items)) * 397
            ^ ContentHash(this.data);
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
