/*
 * Serializes an ElementRecord: writes its offset, optionally seeks there, then writes the element
 * count followed by each element through RectangleSerializer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.ExceptionServices;

internal sealed class ElementWriter : WriterBase
{
    public ElementWriter() : base()
    {
    }

    internal override void WriteElement(BinaryWriter writer, Record record)
    {
        ElementRecord o = record as ElementRecord;

        writer.Write(o.GetOffset());

        // Any offset other than 0x300 moves the stream to that absolute position before the count
        // is written.
        if (o.GetOffset() != 0x300)
        {
            writer.BaseStream.Seek(o.GetOffset(), SeekOrigin.Begin);
        }

        writer.Write(o.GetCount());


        for (int i = 0; i < o.GetCount(); i++)
        {
            new RectangleSerializer().WriteFields(writer, o.GetElements()[i]);
        }

    }
}
