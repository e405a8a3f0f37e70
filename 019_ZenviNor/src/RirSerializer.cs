/*
 * Reads and writes an index followed by an image descriptor, choosing between two descriptor
 * formats.
 */
using System.IO;

internal sealed class RirSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        IndexHandleState state = new IndexHandleState(record);
        state.SetIndex(reader.ReadInt32());
        ImageDescriptor descriptor;
        // On read the format is chosen by size: a count of up to 332, which is 320 after
        // subtracting 12, uses the record reader.
        if (state.GetCount() - 12 <= 320)
            descriptor = RecordSerializer10.ReadRecord(reader);
        else
            descriptor = ObjectSerializer7.ReadObject(reader);

        state.SetHandle(descriptor);
        record = state;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        IndexHandleState state = record as IndexHandleState;
        writer.Write(state.GetIndex());
        ImageDescriptor descriptor = state.GetHandle();
        // On write the choice is made by type instead, with DocumentProperties going through the
        // object serializer.
        if (descriptor is DocumentProperties)
            ObjectSerializer7.WriteObject(writer, (DocumentProperties)descriptor);
        else
            RecordSerializer10.WriteRecord(writer, descriptor);
    }
}
