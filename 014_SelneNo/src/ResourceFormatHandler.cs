/*
 * Recognizes a resource stream by an 8-byte signature and loads the length-prefixed block that
 * follows it.
 */
using SelneNo;

[Label]
internal sealed class ResourceFormatHandler : ImageLoaderBase
{
    public bool IsSignatureMatch(StreamContainer stream, int options)
    {
        bool matches = false;
        byte[] signature = new byte[8];
        // A stream yielding fewer than 8 bytes is never a match; otherwise both big-endian 32-bit
        // values must equal the fixed constants.
        if (stream.Read(signature) == 8)
        {
            int marker = BigEndianConverter.ReadBigEndianInt32(signature, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(signature, 4);
            matches = marker == 943868237 && 1819896164 == key;
        }
        return matches;
    }

    public ImageHeaderBase LoadContent(StreamContainer stream, int options)
    {
        // Loading skips the signature without checking it, reads a big-endian 32-bit length, and
        // rejects a length that is negative or longer than the remaining data.
        stream.Seek(8L, SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        if (length < 0 || length > stream.Length - stream.Position)
            throw new System.IO.InvalidDataException("Resource block length exceeds the available data.");
        return new Int32Payload(PsdStrings.ReadBytes(stream, length));
    }
}
