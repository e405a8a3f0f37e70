/*
 * Parses a grpl box by reading UIntArrayRecord entries until the reader reaches the end of the
 * box, then exposes those records as its children.
 */
using System.Collections.Generic;

internal sealed class GroupListBox : Box
{
    private List<Box> records;
    private List<Box> children;

    public GroupListBox(BitStreamReader reader, ulong size, ulong startBitPosition) : base(BoxType.grpl, size)
    {
        records = new List<Box>();
        // size is in bytes and the reader counts bits. For example, start 800 with size 16 reads
        // until bit 928.
        while (reader.BitPosition() < startBitPosition + size * 8ul)
        {
            records.Add(new UIntArrayRecord(reader));
        }
        // children receives a copy, so later changes to it leave records unchanged.
        SetChildren(new List<Box>(records));
    }

    public string GetDisplayText()
    {
        return $"{BoxType}";
    }

    public List<Box> GetChildren()
    {
        return children;
    }

    public void SetChildren(List<Box> value)
    {
        children = value;
    }
}
