/*
 * Reads fixed-length runs of records from a binary stream into typed arrays, one method per
 * element type. Each method creates one reader object for the whole call and calls its EUqiFd once
 * per element. Elements come off the stream in order, so array order matches stream order. The
 * stream position advances past every element read.
 */
using System.Collections.Generic;
using System.IO;

internal static class ArrayReaders
{
    internal static SegmentRange[] ReadItems(uint count, BinaryReader reader)
    {
        List<SegmentRange> items = new List<SegmentRange>();
        NodeReader nodeReader = new NodeReader();
        // A count of zero skips the loop and returns an empty array. If EUqiFd returns an object
        // of another type, the cast throws InvalidCastException.
        for (uint i = 0; i < count; i++)
        {
            items.Add((SegmentRange)nodeReader.EUqiFd(reader));
        }
        return items.ToArray();
    }

    internal static ExtraRecord[] ReadValues(uint count, BinaryReader reader)
    {
        List<ExtraRecord> items = new List<ExtraRecord>();
        VariantReader variantReader = new VariantReader();
        for (uint i = 0; i < count; i++)
        {
            items.Add((ExtraRecord)variantReader.EUqiFd(reader));
        }
        return items.ToArray();
    }

    internal static RecordValue[] ReadRecords(uint count, BinaryReader reader)
    {
        List<RecordValue> items = new List<RecordValue>();
        RecordReader3 recordReader = new RecordReader3();
        for (uint i = 0; i < count; i++)
        {
            items.Add((RecordValue)recordReader.EUqiFd(reader));
        }
        return items.ToArray();
    }

    internal static RecordValue[] ReadRecords(int count, BinaryReader reader)
    {
        // The count is reinterpreted as unsigned, so a negative value wraps: -1 becomes
        // 4294967295.
        return ReadRecords((uint)count, reader);
    }
}
