/*
 * Reads a record body made of a 16-bit source value and a 16-bit count, followed by count minus
 * one further 16-bit values, starting at the size offset.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class PaletteRecord3 : RecordBase
{
    private ValueObjectBase source;
    private ushort count;
    private System.Collections.Generic.List<ushort> values = new System.Collections.Generic.List<ushort>();
    internal PaletteRecord3(long start, long length) : base(start, length)
    {
    }
    public int GetCount()
    {
        return count;
    }
    public ushort[] GetValues()
    {
        // Returns a new array on each call.
        return values.ToArray();
    }
    public ValueObjectBase GetSource()
    {
        return source;
    }
    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(size);
        source = new UIntValue(reader.ReadUInt16());
        count = reader.ReadUInt16();
        // Count 4 reads three values, and count 0 or 1 reads none.
        for (int index = 0; index < count - 1; index++)
        {
            values.Add(reader.ReadUInt16());
        }
    }
}
