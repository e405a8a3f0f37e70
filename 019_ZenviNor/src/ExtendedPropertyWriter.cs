/*
 * Serializes a geometry group record in a fixed order: the common header, then the group's header
 * through BrushWriter2, then its version number. The item array follows only when that version is
 * above zero, and the method always reports success.
 */
using System.IO;

internal sealed class ExtendedPropertyWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(
        FileCacheKey record, System.IO.BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        GeometryGroup group = (GeometryGroup)(object)record;
        new BrushWriter2().WriteTo(
            writer, group.GetHeader());
        writer.Write(group.GetVersion());
        if (group.GetVersion() > 0)
        {
            ArrayWriters.WriteGgoArray(writer, group.GetItems());
        }
        return true;
    }
}
