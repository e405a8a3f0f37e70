/*
 * Writes a record by casting it to BrushBuilder and passing its data to DirectoryWriter.
 */
using System.IO;

internal sealed class DirectWriter : RecordWriterBase
{
    public DirectWriter() { }

    internal override void WriteTo(Record3 set, BinaryWriter g)
    {
        BrushBuilder builder = (BrushBuilder)(object)set;
        new DirectoryWriter().WriteTo(builder.GetData(), g);
    }
}
