/*
 * Writes a record by calling the shared BinaryRecord routine first, then appends two values from a
 * SizeInfo built from the same record.
 */
using System.Runtime.CompilerServices;
using System.IO;

internal sealed class BoundsWriter : BinaryRecord
{
    public BoundsWriter() 
    {
    }

    internal override bool Write(Record2 record, BinaryWriter writer) 
    {
        BinaryRecord.d(record, writer);
        SizeInfo size = new SizeInfo(record);
        writer.Write(size.d());
        writer.Write(size.v());
        return true;
    }
}
