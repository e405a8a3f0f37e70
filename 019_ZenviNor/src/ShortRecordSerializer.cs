using System.IO;

internal sealed class ShortRecordSerializer : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        PacketBuffers buffers = (PacketBuffers)record;
        writer.Write((ushort)12); // written in all cases
        writer.Write(buffers.GetColors());
        return true;
    }
}
