/*
 * Writes a mesh record: its element count, then its byte offset, attributes and raw data.
 */
using System.IO;

internal sealed class HeaderRecordWriter2 : SizedRecordWriter3
{
    protected override bool WriteRecord(
        RecordBase3 record,
        BinaryWriter writer)
    {
        MeshBufferData mesh = (MeshBufferData)record;
        writer.Write(mesh.GetElementCount());
        // The count is already written when this check fails, so a false result leaves that value
        // in the output.
        if (mesh.GetElementCount() > mesh.GetFlags5()) {
            return false;
        }

        writer.Write(mesh.GetByteOffset());
        ArrayWriters.WriteJsiArray(writer, mesh.GetAttributes());
        writer.Write(mesh.GetRawData());
        return true;
    }
}
