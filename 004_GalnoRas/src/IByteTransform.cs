/// <summary>
/// Encodes and decodes byte arrays per FrameType; each call takes the array plus two integers and
/// returns a byte array.
/// </summary>
internal interface IByteTransform
{
    byte[] Encode(FrameType p0, byte[] p1, int p2, int p3);

    byte[] Decode(FrameType p0, byte[] p1, int p2, int p3);
}
