/*
 * Builds a record whose 8-byte payload is the range's first and last index, 4 bytes each, in
 * platform byte order.
 */
using System;

internal sealed class DimensionsRecord : RecordBase3
{
    public DimensionsRecord(ExternalSheetRange range)
    {
        RecordType = 376;
        Data = new byte[8];
        Array.Copy(BitConverter.GetBytes(range.FirstIndex), 0, Data, 0, 4);
        Array.Copy(BitConverter.GetBytes(range.LastIndex), 0, Data, 4, 4);
    }
}
