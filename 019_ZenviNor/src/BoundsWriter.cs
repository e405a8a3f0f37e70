/*
 * Writes a four-value record as four consecutive unsigned 16-bit little-endian values, first to
 * fourth, and always reports success.
 */
using System.IO;

internal sealed class BoundsWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        QuadShortRecord quad = (QuadShortRecord)record;
        var writer = new BinaryWriter(stream);
        writer.Write((ushort)quad.GetFirstValue());
        writer.Write((ushort)quad.GetSecondValue());
        writer.Write((ushort)quad.GetThirdValue());
        writer.Write((ushort)quad.GetFourthValue());
        return true;
    }
}
