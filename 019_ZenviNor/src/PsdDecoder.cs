/*
 * Base class for stream readers of big-endian image chunks, with shared helpers for 4-byte
 * signatures, length values and length-prefixed blocks. ReadExpectedChunk accepts a signature that
 * comes either directly or after a name block. TryReadSizedBlock skips a sized block. IsMatchAt
 * compares a value read after a skipped block, or at the start position when no block can be
 * skipped.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal abstract class PsdDecoder : IStreamReader
{
    /// <summary>
    /// If the first 4 bytes equal the signature, a default name is returned. Otherwise those bytes
    /// start a length-prefixed name, and the signature must follow it or a PsdImageException naming
    /// chunkType is thrown.
    /// </summary>
    protected internal static CadName ReadExpectedChunk(StreamContainer stream, Type chunkType, int signature)
    {
        byte[] bytes = PsdStreamHelper.ReadExactBytes(stream, 4L);
        CadName result;
        if (BigEndianConverter.ReadInt32BigEndian(bytes, 0) == signature)
        {
            result = CadName.CreateDefault();
        }
        else
        {
            // Puts back the 4 bytes just read so that ReadLengthPrefixedBlock sees the length
            // prefix.
            stream.Seek(-bytes.Length, SeekOrigin.Current);
            bool isExtended;
            result = new CadName(PsdStreamHelper.ReadLengthPrefixedBlock(stream, out isExtended), isExtended);
            bytes = PsdStreamHelper.ReadExactBytes(stream, 4L);
            if (BigEndianConverter.ReadInt32BigEndian(bytes, 0) != signature)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923787939) + chunkType.Name);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true only when every read fills its buffer. On false the stream is left past
    /// whatever was read, so callers must restore the position.
    /// </summary>
    protected static bool TryReadSizedBlock(StreamContainer stream)
    {
        bool result = false;
        byte[] array = new byte[4];
        if (stream.Read(array) == array.Length)
        {
            int size = BigEndianConverter.ReadInt32BigEndian(array, 0);
            // A zero size is followed by another 4 bytes, which are read and discarded.
            if (size == 0)
            {
                array = new byte[4];
                if (stream.Read(array) == array.Length)
                {
                    result = true;
                }
            }
            else
            {
                // Rejects negative sizes and sizes that run past the end, such as size 100 at
                // position 50 of a 120-byte stream.
                if (size < 0 || stream.Position + size > stream.Length)
                {
                    return false;
                }

                array = new byte[size];
                if (stream.Read(array) == array.Length)
                {
                    result = true;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// A short read returns 0, which cannot be told apart from a stored 0.
    /// </summary>
    protected static int ReadLengthPrefix(StreamContainer stream)
    {
        int result = 0;
        byte[] array = new byte[4];
        if (stream.Read(array) == 4)
        {
            result = BigEndianConverter.ReadInt32BigEndian(array, 0);
        }

        return result;
    }

    protected static bool IsMatchAt(StreamContainer stream, int expected)
    {
        long position = stream.Position;
        if (TryReadSizedBlock(stream))
        {
            return ReadLengthPrefix(stream) == expected;
        }

        // Rewinds so the comparison reads the value at the starting position.
        stream.Seek(position, SeekOrigin.Begin);
        return ReadLengthPrefix(stream) == expected;
    }

    public abstract bool CanRead(StreamContainer stream);

    public abstract ContainerSegment Read(StreamContainer stream);
}
