/*
 * Holds a list of ushort entries filled by ReadBody. ReadBody seeks the big-endian reader to the
 * base's size value, reads one ushort into headerValue, then replaces the list with
 * RecordBase.ReadUShortList's result. The checksum is only stored and returned.
 */
using System.Collections.Generic;

internal sealed class UshortBlock : LabeledItem
{
    private List<ushort> entries;

    private ushort headerValue;

    private uint checksum;

    internal UshortBlock(long position, string label) : base(position, label)
    {
        entries = new List<ushort>();
    }

    public ushort GetEntryCount()
    {
        // The count is cast to ushort, so more than 65535 entries wrap around.
        return (ushort)entries.Count;
    }

    public ushort this[int index]
    {
        get
        {
            return entries[index];
        }
    }

    public ushort[] ToArray()
    {
        return entries.ToArray();
    }

    internal uint GetChecksum()
    {
        return checksum;
    }

    internal void SetChecksum(uint value)
    {
        checksum = value;
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(size);
        headerValue = reader.ReadUInt16();
        entries = RecordBase.ReadUShortList(reader);
    }
}
