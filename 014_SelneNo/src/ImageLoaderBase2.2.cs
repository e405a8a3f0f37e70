/*
 * Base for loaders of big-endian image data, where subclasses supply a signature value and the
 * loading itself. IsSignatureMatch skips four bytes and compares the next 32-bit integer with
 * GetSignatureLength.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;

abstract class ImageLoaderBase2
{
    public abstract int GetSignatureLength();

    public abstract ChecksummedBlock Load(BigEndianStream stream, LoadOptions options);

    protected abstract ChecksummedBlock LoadCore(BigEndianStream stream, int length);

    public bool IsSignatureMatch(BigEndianStream stream)
    {
        stream.Seek(4L, SeekOrigin.Current);
        return stream.ReadInt32() == GetSignatureLength();
    }

    protected static bool CheckSignatureAt(BigEndianStream stream, int length)
    {
        // Expects the stream just past a 4-byte field and length bytes of data. It seeks back over
        // both and compares the CRC-32 of those length+4 bytes with the next 32-bit value read.
        stream.Seek((0 - length) - 4, SeekOrigin.Current);
        return Crc32.Compute(stream.Stream, length + 4) == stream.ReadInt32();
    }

    protected static Exception ThrowLoadError()
    {
        throw new ImageLoadException(StringTable.GetString(1522717528));
    }
}
