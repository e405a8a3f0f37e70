/*
 * Writes a SizeInfo entry as two floats, then its jgi() fields.
 */
using System.IO;

internal sealed class RectangleWriter2 : StreamSerializerBase
{
    public RectangleWriter2()
    {
    }

    internal override void WriteShape(DirectoryEntry entry, Stream stream)
    {
        SizeInfo obj = (SizeInfo)entry;
        BinaryWriter binaryWriter = new BinaryWriter(stream);
        binaryWriter.Write((float)obj.jgh());
        binaryWriter.Write((float)obj.v());
        // A reader needs the same d() test to know which layout follows the 8 float bytes.
        if (obj.d())
        {
            new LongEntryWriter().WriteFields(obj.jgi(), binaryWriter);
        }
        else
        {
            new HeaderWriter3().WriteFields(obj.jgi(), binaryWriter);
        }
    }
}
