using System;
using System.IO;

using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Jpeg2000 box to instantiated subclasses of Jpeg2000Box.
/// </summary>
internal abstract class Jpeg2000BoxReader
{
    /// <summary>
    /// The total length of this box.
    /// </summary>
    protected long boxLength;

    /// <summary>
    /// Parses the content of this box.
    /// </summary>
    protected abstract ChunkedWriter ParseBox(Stream stream);

    protected Jpeg2000BoxReader()
    {
    }

    public static SignatureValue ReadBoxType(Stream stream)
    {
        stream.Seek(4, SeekOrigin.Current);
        var bytes = new byte[4];
        if (bytes.Length != stream.Read(bytes, 0, bytes.Length))
        {
            throw new Jpeg2000Exception(string.Format("The stream contains too few data, at least {0} bytes expected.", bytes.Length));
        }

        return (SignatureValue)BigEndianConverter.ReadBigEndianInt32(bytes, 0);
    }

    /// <summary>
    /// Creates the box from the specified stream.
    /// </summary>
    /// <param name="stream">The stream to create the box structure from.</param>
    /// <returns>The box.</returns>
    public ChunkedWriter Parse(Stream stream)
    {
        this.boxLength = this.ReadLength(stream);
        return this.ParseBox(stream);
    }

    private long ReadLength(Stream stream)
    {
        byte[] array = new byte[4];
        if (array.Length != stream.Read(array, 0, array.Length))
        {
            throw new Jpeg2000Exception(String.Format("The stream contains too few data, at least {0} bytes expected.", array.Length));
        }

        return BigEndianConverter.ReadBigEndianUInt32(array, 0);
    }

    /// <summary>
    /// Reads the extended box length and returns the length of the box content.
    /// </summary>
    /// <returns>The length.</returns>
    protected static long ReadBoxLength(Stream stream, ref long length)
    {
        stream.Seek(4, SeekOrigin.Current);
        var xlLength = Defaults2.SmallBlockSize;
        if (length == 1)
        {
            byte[] txt = new byte[Defaults2.SmallBlockSize];
            if (txt.Length != stream.Read(txt, 0, txt.Length))
            {
                throw new Jpeg2000Exception(String.Format("The stream contains too few data, at least {0} bytes expected.", txt.Length));
            }

            length = BigEndianConverter.ReadBigEndianInt64(txt, 0);
            xlLength = Defaults2.BlockSize;
        }
        else if (length == 0)
        {
            length = (stream.Length - stream.Position) + Defaults2.SmallBlockSize;
        }

        return (length - xlLength);
    }
}
