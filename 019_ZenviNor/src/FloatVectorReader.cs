/*
 * Reads six single-precision floats (24 bytes) from a binary stream into an AffineTransform3, in
 * the order M11, M12, M21, M22, OffsetX, OffsetY.
 */
using System.IO;

internal sealed class FloatVectorReader : RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        AffineTransform3 transform = new AffineTransform3();

        transform.SetM11(reader.ReadSingle());
        transform.SetM12(reader.ReadSingle());
        transform.SetM21(reader.ReadSingle());
        transform.SetM22(reader.ReadSingle());
        transform.SetOffsetX(reader.ReadSingle());
        transform.SetOffsetY(reader.ReadSingle());
        return transform;
    }
}
