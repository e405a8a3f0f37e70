/*
 * Converts ObjectEntryRecord values to and from a binary layout: a packed handle, an ignored int,
 * the owner, the index, the entry and a trailing ignored int. ReadStyle and WriteStyle must keep
 * this field order matched.
 */
using System.IO;

/// <summary>
/// Reads and writes object entry records
/// </summary>
internal static class StyleRecordSerializer
{
    public static ObjectEntryRecord ReadStyle(BinaryReader reader)
    {
        ObjectEntryRecord record = new ObjectEntryRecord();
        record.SetTarget(PackedHandleSerializer.ReadPackedHandle(reader));
        // The value is skipped on read and WriteStyle writes 0 here, so it is not kept across a
        // round trip.
        reader.ReadInt32();
        record.SetOwner((ContentInfo)reader.ReadInt32());
        record.SetIndex(Int32Serializer.ReadInt(reader));
        record.SetEntry((AlignmentMode)reader.ReadInt32());
        reader.ReadInt32();
        return record;
    }

    public static void WriteStyle(ObjectEntryRecord record, BinaryWriter writer)
    {
        PackedHandleSerializer.WritePackedHandle(record.GetTarget(), writer);
        writer.Write(0);
        writer.Write((int)record.GetOwner());
        Int32Serializer.WriteInt(record.GetIndex(), writer);
        writer.Write((int)record.GetEntry());
        writer.Write(0);
    }
}
