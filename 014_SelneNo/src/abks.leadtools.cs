/// <summary>
/// Base for stream decoders, with static helpers that read big-endian fields. Subclasses decide
/// recognition and decoding; the helpers read an optional prefixed value before a marker, skip a
/// sized block and match a signature with or without that block.
/// </summary>
[LabelAttribute]
internal abstract class ChunkReaderBase : IStreamDecoder
{
    protected ChunkReaderBase()
    {
    }

    public abstract bool CanDecode(SelneNo.StreamContainer stream);

    public abstract WmfObjectBase Decode(SelneNo.StreamContainer stream);

    /// <summary>
    /// Accepts the marker alone, or a length-prefixed value followed by it. If the first 4 bytes
    /// are not the marker, they are pushed back and read as the value; the marker must then follow,
    /// or a PsdImageException naming owner is thrown.
    /// </summary>
    protected internal static PrefixedValue ReadVersionedHeader(SelneNo.StreamContainer stream, System.Type owner, int expectedValue)
    {
        byte[] bytes = PsdStrings.ReadBytes(stream, 4L);
        PrefixedValue result;
        if (BigEndianConverter.ReadBigEndianInt32(bytes, 0) == expectedValue)
        {
            result = PrefixedValue.CreateEmpty();
        }
        else
        {
            stream.Seek(-bytes.Length, SelneNo.SeekOrigin.Current);
            bool flag;
            result = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream, out flag), flag);
            bytes = PsdStrings.ReadBytes(stream, 4L);
            if (BigEndianConverter.ReadBigEndianInt32(bytes, 0) != expectedValue)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522733525) + owner.Name);
            }
        }

        return result;
    }

    /// <summary>
    /// Skips a block given by a 4-byte length and returns true when all its bytes are present.
    /// Length 0 still reads another 4 bytes. Negative or oversized lengths return false with only
    /// the length consumed.
    /// </summary>
    protected static bool ReadSizedBlock(SelneNo.StreamContainer stream)
    {
        bool result = false;
        byte[] buffer = new byte[4];
        if (stream.Read(buffer) == buffer.Length)
        {
            int length = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
            if (length == 0)
            {
                buffer = new byte[4];
                if (stream.Read(buffer) == buffer.Length)
                {
                    result = true;
                }
            }
            else
            {
                if (length < 0 || (stream.Position + length) > stream.Length)
                {
                    return false;
                }

                buffer = new byte[length];
                if (stream.Read(buffer) == buffer.Length)
                {
                    result = true;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns 0 when fewer than 4 bytes remain, so a short stream matches a signature of 0.
    /// </summary>
    protected static int ReadInt32Field(SelneNo.StreamContainer stream)
    {
        int value = 0;
        byte[] buffer = new byte[4];
        if (stream.Read(buffer) == 4)
        {
            value = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
        }

        return value;
    }

    /// <summary>
    /// Tries the signature after a sized block; if the block cannot be skipped, rewinds and checks
    /// at the original position. A mismatch after a skipped block does not rewind.
    /// </summary>
    protected static bool MatchSignature(SelneNo.StreamContainer stream, int signature)
    {
        long position = stream.Position;
        if (ReadSizedBlock(stream))
        {
            return ReadInt32Field(stream) == signature;
        }

        stream.Seek(position, SelneNo.SeekOrigin.Begin);
        return ReadInt32Field(stream) == signature;
    }
}
