/*
 * Finds the byte order of a TIFF or EXIF header by reading four bytes at an offset and matching
 * them against the big-endian and little-endian markers. HasValidHeader checks offset 0 and
 * returns whether a marker matched. ReadByteOrder checks any offset and throws when neither marker
 * matches. The detected order is kept in the reader's field.
 */
using System;
using System.IO;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;

internal sealed class TiffByteOrderReader
{
    internal static readonly byte[] LittleEndianMarker = new byte[] { 73, 73, 42, 0 };
    internal static readonly byte[] BigEndianMarker = new byte[] { 77, 77, 0, 42 };
    private readonly Stream stream;
    private ByteOrder byteOrder;

    public TiffByteOrderReader(Stream input)
    {
        if (input == null)
            throw new ArgumentNullException("input");

        this.stream = input;
    }

    public ByteOrder GetByteOrder()
    {
        return this.byteOrder;
    }

    public bool HasValidHeader()
    {
        return this.TryReadHeader(0L);
    }

    public static ByteOrder ReadByteOrder(Stream input, long offset)
    {
        TiffByteOrderReader reader = new TiffByteOrderReader(input);
        if (!reader.TryReadHeader(offset))
            throw new InvalidFormatException("Invalid TIFF/EXIF format");
        return reader.GetByteOrder();
    }

    private bool TryReadHeader(long offset)
    {
        byte[] buffer = new byte[4];
        // Streams longer than int.MaxValue bytes are rejected before any seek or read.
        if (this.stream.Length > 2147483647L)
            return false;

        this.stream.Seek(offset, SeekOrigin.Begin);
        // A short read near the end of the stream counts as no header, and the stream is left just
        // past the bytes read.
        if (this.stream.Read(buffer, 0, 4) != 4)
            return false;

        if (ByteArrayUtilities.AreEqual(buffer, BigEndianMarker))
        {
            this.byteOrder = ByteOrder.BigEndian;
            return true;
        }
        if (ByteArrayUtilities.AreEqual(buffer, LittleEndianMarker))
        {
            this.byteOrder = ByteOrder.LittleEndian;
            return true;
        }
        return false;
    }
}
