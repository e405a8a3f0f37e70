/*
 * Holds a drawing record's 32-bit flags value and an array of child records, and tags itself with
 * the EmfPlusDrawLines record type when constructed. The named flag accessors pass fixed bit
 * positions to base-class helpers rather than touching the flags field. Equality and hashing both
 * cover the flags and the items element by element. The body size is four bytes for the flags plus
 * each item's GetKind value.
 */
using System.Text;

internal sealed class DrawingRecordState : ObjectBase2
{
    private uint flags;
    private RecordBase2[] items;

    internal DrawingRecordState()
    {
        SetTag(EmfPlusRecordType.EmfPlusDrawLines);
    }

    internal byte ReadByteFlag()
    {
        return GetFlagsByte();
    }

    internal void WriteByteFlag(byte value)
    {
        SetFlagsByte(value);
    }

    /// <summary>
    /// GetFlagA, GetFlagB and GetFlagC use bit positions 14, 11 and 13 in that order, and each
    /// setter writes the same position its getter reads.
    /// </summary>
    internal bool GetFlagA()
    {
        return HasFlag(14);
    }

    internal void SetFlagA(bool value)
    {
        SetFlag(14, value);
    }

    internal bool GetFlagB()
    {
        return HasFlag(11);
    }

    internal void SetFlagB(bool value)
    {
        SetFlag(11, value);
    }

    public bool GetFlagC()
    {
        return HasFlag(13);
    }

    public void SetFlagC(bool value)
    {
        SetFlag(13, value);
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public RecordBase2[] GetItems()
    {
        return items;
    }

    public void SetItems(RecordBase2[] value)
    {
        items = value;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // Each item is followed by the resource-string separator, the last one included, and the
        // whole list sits inside square brackets.
        builder.Append('[');
        if (GetItems() != null)
        {
            foreach (RecordBase2 item in GetItems())
            {
                builder.Append(item);
                builder.Append(ResourceStrings2.GetString(-923333588));
            }
        }
        builder.Append(']');
        return string.Format(ResourceStrings2.GetString(-923732020), base.ToString(), flags, builder);
    }

    protected bool ContentEquals(DrawingRecordState other)
    {
        if (flags != other.flags)
        {
            return false;
        }
        // Items are compared element by element, as the hash below hashes them.
        return TextLayout2.ArraysEqual<RecordBase2>(items, other.items);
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
        // Requiring the exact same runtime type keeps equality symmetric between this sealed type
        // and any other ObjectBase2.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return ContentEquals((DrawingRecordState)obj);
    }

    public override int GetHashCode()
    {
        // The multiplication wraps in an unchecked context; for example, flags 2 gives 794, which
        // is then XORed with the items hash.
        uint hash = flags * 397u;
        int itemsHash = ArrayHelper.GetArrayHashCode(items);
        return (int)hash ^ itemsHash;
    }

    internal override int GetBodySize()
    {
        // Four bytes are counted for the flags value, and each item then adds its GetKind value,
        // so a null items array yields exactly 4.
        int size = 4;
        if (GetItems() != null)
        {
            foreach (RecordBase2 item in GetItems())
            {
                size += item.GetKind();
            }
        }
        return size;
    }
}
