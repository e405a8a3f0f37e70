/*
 * Parses box headers from a stream. ReadBox reads the 4-byte big-endian length into boxLength and
 * then lets a subclass build a BlockStreamWriter from the stream positioned just after that
 * length. The static helpers skip fields and read the box type, or resolve the special length
 * values. Any short read throws Jpeg2000Exception.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Base for reading box headers and contents from a stream.
/// </summary>
internal abstract class DataSourceBase2
{
    /// <summary>
    /// Set by ReadBox before CreateBlockWriter runs, so a subclass can use it there.
    /// </summary>
    protected long boxLength;

    protected abstract BlockStreamWriter CreateBlockWriter(Stream stream);

    public static BoxType4 ReadBoxType(Stream stream)
    {
        // Skips the 4-byte length field, so afterwards the stream sits 8 bytes further on, just
        // past the type.
        stream.Seek(4L, SeekOrigin.Current);
        byte[] buffer = new byte[4];
        if (buffer.Length != stream.Read(buffer, 0, buffer.Length))
        {
            throw new Jpeg2000Exception(string.Format(StringDecoder.DecodeString(312995298), buffer.Length));
        }

        return (BoxType4)ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
    }

    public BlockStreamWriter ReadBox(Stream stream)
    {
        boxLength = ReadLength(stream);
        return CreateBlockWriter(stream);
    }

    private long ReadLength(Stream stream)
    {
        byte[] buffer = new byte[4];
        if (buffer.Length != stream.Read(buffer, 0, buffer.Length))
        {
            throw new Jpeg2000Exception(string.Format(StringDecoder.DecodeString(312995298), buffer.Length));
        }

        return ByteOrderConverter.ReadUInt32BigEndian(buffer, 0);
    }

    protected static long ReadContentLength(Stream stream, ref long length)
    {
        stream.Seek(4L, SeekOrigin.Current);
        int headerLength = LoaderConstants2.bolx;
        // A stored length of 1 means the real length follows as a 64-bit big-endian value and the
        // header becomes boly bytes. A length of 0 means the box runs to the end of the stream, so
        // the remaining bytes plus bolx make up its length.
        if (length == 1L)
        {
            byte[] buffer = new byte[LoaderConstants2.bolx];
            if (buffer.Length != stream.Read(buffer, 0, buffer.Length))
            {
                throw new Jpeg2000Exception(string.Format(StringDecoder.DecodeString(312995298), buffer.Length));
            }

            length = ByteOrderConverter.ReadInt64BigEndian(buffer, 0);
            headerLength = LoaderConstants2.boly;
        }
        else if (length == 0L)
        {
            length = stream.Length - stream.Position + LoaderConstants2.bolx;
        }

        return length - headerLength;
    }
}
