/*
 * Writes a record of type 1046 containing the group's extended data, then its 4-byte entry count,
 * then a flag byte set to 1 when the group is inverted.
 */
using System;

internal sealed class HeaderWriter9 : RecordBase3
{
    internal HeaderWriter9()
    {
        recordType = 1046;
    }

    internal void WriteHeader(RangeGroup group)
    {
        var extendedData = new ExtendedData(group);
        // The 8 spare bytes hold the count and the flag; the remaining 3 bytes stay zero.
        data = new byte[extendedData.GetSerializedSize() + 8];
        var offset = extendedData.Serialize(data, 0);
        Array.Copy(BitConverter.GetBytes(group.EntryCount()), 0, data, offset, 4);
        offset += 4;
        if (group.isInverted)
        {
            data[offset] = 1;
        }
    }
}
