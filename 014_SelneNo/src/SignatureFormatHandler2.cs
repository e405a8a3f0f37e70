/*
 * Recognizes a format by its first eight bytes, compared as two big-endian ints. It then loads a
 * PsdFlagLayerInfo from the four bytes that follow a skipped four-byte value.
 */
using SelneNo;

[Label]
internal sealed class SignatureFormatHandler2 : ImageLoaderBase
{
    public SignatureFormatHandler2()
    {
    }

    public bool IsSignatureValid(StreamContainer stream, int length)
    {
        bool result = false;
        byte[] header = new byte[8];
        // A read shorter than eight bytes leaves the result false.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
            result = signature == 943868237 && 1768842872 == key;
        }

        return result;
    }

    public ImageHeaderBase Load(StreamContainer stream, int length)
    {
        // Load seeks past the eight signature bytes itself, so it does not depend on where
        // IsSignatureValid left the stream.
        stream.Seek(8L, SeekOrigin.Begin);
        BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        return new PsdFlagLayerInfo(PsdStrings.ReadBytes(stream, 4L));
    }
}
