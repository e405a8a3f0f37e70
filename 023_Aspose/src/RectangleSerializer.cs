/*
 * Writes a qUZ record as four values in the order t, c, v, d, and any reader must consume them in
 * that order.
 */
using System.IO;

internal sealed class RectangleSerializer : WriterBase
{
    public RectangleSerializer()
    {
    }

    internal override void WriteFields(BinaryWriter writer, Record record)
    {
        qUZ rectangle = (qUZ)record;
        writer.Write(rectangle.t());
        writer.Write(rectangle.c());
        writer.Write(rectangle.v());
        writer.Write(rectangle.d());
    }
}
