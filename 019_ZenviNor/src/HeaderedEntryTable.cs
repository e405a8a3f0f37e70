/*
 * Parses and rebuilds a fixed binary layout: a big-endian 32-bit length, three boolean bytes
 * (locked, enabled, visible), one raw flags byte, then consecutive 26-byte entries that
 * CodecFactory turns into SerializableBlock objects. ComputeSize and ToBytes write the same layout
 * back and add two zero padding bytes when the entry count is even.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

[StringValue]
internal sealed class HeaderedEntryTable : IItemContainer
{
    private readonly byte flags;

    List<SerializableBlock> items;

    int length;

    bool visible;

    bool enabled;

    bool locked;

    public HeaderedEntryTable(byte[] trustedNodes)
    {
        SetLength(BigEndianConverter.ReadInt32BigEndian(trustedNodes, 0));
        SetLocked(Convert.ToBoolean(trustedNodes[4]));
        SetEnabled(Convert.ToBoolean(trustedNodes[5]));
        SetVisible(Convert.ToBoolean(trustedNodes[6]));
        flags = trustedNodes[7];
        // Trailing bytes that do not fill a whole entry are ignored; for example 62 bytes give (62
        // - 8) / 26 = 2 entries, which skips the 2 padding bytes that ToBytes adds for an even
        // count.
        int count = (trustedNodes.Length - 8) / 26;
        items = new List<SerializableBlock>(count);
        CodecFactory item = new CodecFactory();
        for (int i = 0; i < count; i++)
        {
            byte[] nodeBuf = new byte[26];
            Buffer.BlockCopy(trustedNodes, 8 + i * 26, nodeBuf, 0, 26);
            items.Add(item.Create(nodeBuf));
        }
    }

    public HeaderedEntryTable()
    {
        items = new List<SerializableBlock>(0);
    }

    public SerializableBlock[] GetItems()
    {
        return items.ToArray();
    }

    /// <summary>
    /// A null array resets the table to no entries instead of storing null.
    /// </summary>
    public void SetItems(SerializableBlock[] value)
    {
        if (value != null)
        {
            items = new List<SerializableBlock>(value);
        }
        else 
        {
            items = new List<SerializableBlock>(0);
        }
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;

    }

    public bool GetLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public int ComputeSize()
    {
        int size = 8;
        size += items.Count * 26;
        // Even counts, including zero, get two extra bytes: 3 entries give 8 + 78 = 86, 2 entries
        // give 8 + 52 + 2 = 62, and an empty table gives 10.
        return size + (items.Count % 2 == 0 ? 2 : 0);
    }

    internal byte[] ToBytes()
    {
        byte[] buffer = new byte[ComputeSize()];
        byte[] increaseProgressFailTime = BigEndianConverter.Int32ToBigEndianBytes(GetLength());
        buffer[0] = increaseProgressFailTime[0];
        buffer[1] = increaseProgressFailTime[1];
        buffer[2] = increaseProgressFailTime[2];
        buffer[3] = increaseProgressFailTime[3];
        buffer[4] = Convert.ToByte(GetLocked());
        buffer[5] = Convert.ToByte(GetEnabled());
        buffer[6] = Convert.ToByte(GetVisible());
        buffer[7] = flags;
        for (int i = 0; i < items.Count; i++)
        {
            // Each entry must supply at least 26 payload bytes, and only the first 26 are copied;
            // any padding bytes stay zero.
            Buffer.BlockCopy(items[i].GetPayloadBytes(), 0, buffer, 8 + i * 26, 26);
        }
        return buffer;
    }
}
