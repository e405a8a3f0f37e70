/*
 * Writes a SessionWrapper record as only its cycle value, through BoundsWriter.
 */
using System.IO;

internal sealed class RecordWriter : BinarySerializer
{
    public RecordWriter()
    {
    }

    internal override bool WriteRecord(ParentState record, Stream stream)
    {
        // A record of any other type throws InvalidCastException here.
        SessionWrapper wrapper = (SessionWrapper)record;
        BinaryWriter writer = new BinaryWriter(stream);
        new BoundsWriter().WriteValue(writer, wrapper.GetCycle());
        return true;
    }
}
