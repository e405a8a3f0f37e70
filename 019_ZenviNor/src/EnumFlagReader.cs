/*
 * Reads one 16-bit value and, only if it is a defined line style, replaces the record with a
 * holder carrying it; otherwise returns false and leaves the record unchanged.
 */
using System;
using System.IO;

internal sealed class EnumFlagReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        StyleHolder3 holder = new StyleHolder3(record);
        ushort value = new BinaryReader(stream).ReadUInt16();
        if (Enum.IsDefined(typeof(LineStyle4), value))
        {
            holder.SetOwner((LineStyle4)value);
        }
        else
        {
            return false;
        }

        record = holder;
        return true;
    }
}
