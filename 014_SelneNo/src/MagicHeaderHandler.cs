/// <summary>
/// Recognizes data by its eight-byte signature and reads the length-prefixed payload that follows.
/// </summary>
[Label]
internal sealed class MagicHeaderHandler : ImageLoaderBase
{
    /// <summary>
    /// Reads eight bytes from the current position, without using offset, and compares them as two
    /// big-endian 32-bit integers against fixed values; a short read returns false.
    /// </summary>
    public bool IsFormatSignature(SelneNo.StreamContainer stream, int offset)
    {
        bool result = false;
        byte[] signature = new byte[8];
        if (stream.Read(signature) == 8)
        {
            int first = BigEndianConverter.ReadBigEndianInt32(signature, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(signature, 4);
            result = first == 943868237 && second == 1853256308;
        }
        return result;
    }

    public ImageHeaderBase ReadPayload(SelneNo.StreamContainer stream, int offset)
    {
        // Seeks to absolute position 8, just past the signature and without using offset, then
        // reads a big-endian 32-bit length.
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        // Rejects negative lengths and lengths longer than the rest of the stream before any
        // buffer is allocated.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("The payload length is out of range.");
        }
        return new DataBlock(PsdStrings.ReadBytes(stream, length));
    }
}
