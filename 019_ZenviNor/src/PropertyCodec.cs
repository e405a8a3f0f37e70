/*
 * Reads and writes one typed property as either a single value or a count-prefixed list, with
 * padding to 4-byte boundaries. The ItemKey given at construction fixes the cardinality once, and
 * Load and Save branch on it, while subclasses supply only the per-item ReadValue and WriteValue.
 * Save puts the key and a zero 16-bit word before the data. Load starts directly at the data and
 * does not read that prefix.
 */
using System.Collections.Generic;
using System.IO;

internal abstract class PropertyCodec<T> : IEntityGroup, IAttributeHolder, IBinarySerializable
{
    private readonly bool isLocked;
    private readonly CardinalityKind cardinality;
    private readonly ItemKey key;
    protected object value;

    public abstract T ReadValue(BinaryReader reader);

    public abstract void WriteValue(BinaryWriter writer, T item);

    public PropertyCodec(ItemKey key, bool isLocked = false)
    {
        this.key = key;
        cardinality = GetCardinality(key);
        this.isLocked = isLocked;
    }

    public EntryKind GetDescriptor()
    {
        return default(EntryKind);
    }

    public ItemKey GetMembers()
    {
        return key;
    }

    public CardinalityKind GetParent()
    {
        return cardinality;
    }

    public bool GetIsLocked()
    {
        return isLocked;
    }

    private CardinalityKind GetCardinality(ItemKey itemKey)
    {
        // The Vector bit wins when both Vector and Array are set, and a key with neither bit is
        // Scalar.
        if ((itemKey & ItemKey.Vector) != 0)
        {
            return CardinalityKind.Vector;
        }

        if ((itemKey & ItemKey.Array) != 0)
        {
            return CardinalityKind.Array;
        }

        return CardinalityKind.Scalar;
    }

    public virtual object GetValue()
    {
        return value;
    }

    public virtual void SetValue(object newValue)
    {
        value = newValue;
    }

    public void Load(BinaryReader reader)
    {
        long start = reader.BaseStream.Position;
        CardinalityKind kind = GetParent();
        if (kind == CardinalityKind.Scalar)
        {
            value = ReadValue(reader);
        }
        else if (kind == CardinalityKind.Vector)
        {
            // A count of zero yields an empty list and no ReadValue calls.
            uint count = reader.ReadUInt32();
            List<T> items = new List<T>();
            for (int i = 0; i < count; i++)
            {
                items.Add(ReadValue(reader));
            }

            value = items;
        }
        else
        {
            // Array cardinality reads nothing, skips no padding and leaves value as it was.
            return;
        }

        // Skips the bytes needed to reach the next 4-byte boundary. For example, 5 bytes read gives
        // 3 skipped bytes and 6 gives 2. Locked codecs never skip.
        int padding = (4 - (int)((reader.BaseStream.Position - start) % 4)) % 4;
        if (padding > 0 && !GetIsLocked())
        {
            reader.ReadBytes(padding);
        }
    }

    public void Save(BinaryWriter writer)
    {
        long start = writer.BaseStream.Position;
        // Decided from the key and lock flag before any bytes are written, so it does not depend
        // on the data.
        bool pad = ShouldPad();
        CardinalityKind kind = GetParent();
        if (kind == CardinalityKind.Scalar)
        {
            // The key is cut to 16 bits and followed by a zero word, giving a 4-byte prefix before
            // the value.
            writer.Write((ushort)key);
            writer.Write((ushort)0);
            WriteValue(writer, (T)value);
        }
        else if (kind == CardinalityKind.Vector)
        {
            // Throws InvalidCastException if value is not a List<T>, for example after SetValue
            // was given another type.
            List<T> items = (List<T>)value;
            writer.Write((ushort)key);
            writer.Write((ushort)0);
            writer.Write((uint)items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                WriteValue(writer, items[i]);
            }
        }
        else
        {
            // Array cardinality writes nothing at all, not even the key.
            return;
        }

        // Writes zero bytes up to the next 4-byte boundary. A 7-byte record gets 1, and a multiple
        // of 4 gets none.
        int padding = (4 - (int)((writer.BaseStream.Position - start) % 4)) % 4;
        if (padding > 0 && pad)
        {
            for (int i = 0; i < padding; i++)
            {
                writer.Write((byte)0);
            }
        }
    }

    private bool ShouldPad()
    {
        // Masks the key to its low byte, so flag bits above it do not affect the type comparison.
        ItemKey type = (ItemKey)((ushort)GetMembers() & 0xFF);
        if (type == ItemKey.Variant)
        {
            // Variant vectors, and LpStr values that are locked or vectors, get no trailing
            // padding. Every other combination is padded.
            return cardinality != CardinalityKind.Vector;
        }

        if (type == ItemKey.LpStr)
        {
            return !GetIsLocked() && cardinality != CardinalityKind.Vector;
        }

        return true;
    }
}
