using System.IO;

/// <summary>
/// Writes a TableEntry's four values to the writer in the order t, c, v, d.
/// </summary>
internal sealed class RectangleWriter : SerializerBase
{
    public RectangleWriter()
    {
    }

    internal override void WriteRectangle(BinaryWriter writer, Record4 record)
    {
        TableEntry entry = (TableEntry)record;
        writer.Write(entry.t());
        writer.Write(entry.c());
        writer.Write(entry.v());
        writer.Write(entry.d());
    }
}
