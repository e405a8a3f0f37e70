/*
 * Builds each BinaryRecord4 from a BinaryReader for an IndexedList3 created with 22.
 */
using System.IO;

internal sealed class BinaryRecordReader : IndexedList3<BinaryRecord4>
{
    internal BinaryRecordReader() : base(22)
    {
    }
    protected override IBinarySerializable CreateRecord(BinaryReader reader)
    {
        return new BinaryRecord4(reader);
    }
}
