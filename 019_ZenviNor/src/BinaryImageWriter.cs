#pragma warning disable

using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes header and frame chunks to a stream.
/// </summary>
internal sealed class BinaryImageWriter
{
    /// <summary>
    /// The stream.
    /// </summary>
    private readonly Stream stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryImageWriter"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public BinaryImageWriter(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Writes the header chunk.
    /// </summary>
    /// <param name="header">The header.</param>
    public void WriteHeader(FileHeader8 header)
    {
		// The first four bytes are written big-endian, and the following fields are little-endian.
		stream.Write(EndianBitConverter.ToBigEndianBytes(1095649613), 0, 4);
        stream.Write(EndianBitConverter.ToLittleEndianBytes(6), 0, 4);
        stream.Write(EndianBitConverter.ToLittleEndianBytes(header.GetPlaneCount()), 0, 4);
        // Only the low two bytes of the bits-per-pixel value are written.
        stream.Write(EndianBitConverter.ToLittleEndianBytes(header.GetBitsPerPixel()), 0, 2);
    }

    /// <summary>
    /// Writes an image frame chunk.
    /// </summary>
    /// <param name="record">The image data.</param>
    /// <param name="header">The header.</param>
    public void WriteImage(BitmapDataReader record, FileHeader8 header)
    {
		// The start is remembered so the chunk header can be rewritten once the payload size is
		// known.
		long origPosition = stream.Position;

        // A placeholder header with payload size 0 keeps the space for the real header.
        WriteHeaderOfGeometryRecord(record, 0);

        long lastPosition = stream.Position;
        if (header.IsCompressed())
        {
            CompressionOptions options = new CompressionOptions(default(ColorModel));
            options.PreserveMetadata = true;
            options.Sharpness = header.GetValidGamma(true);
            using (var writer = new ImageStreamEncoder(stream, options, record.GetOwner()))
            {
                writer.Encode(record, record.GetWidth(), record.GetHeight());
            }
        }
        else
        {
            using (var writer = new ImageData(stream, header.GetValidGamma(false), record.GetOwner()))
            {
                writer.WriteFrame((IList<int>)record.GetBuffer(), record.GetWidth(), record.GetHeight(), false);
            }
        }

        long currPosition = stream.Position;
        stream.Position = origPosition;
        //update payload size
        WriteHeaderOfGeometryRecord(record, (int)(currPosition - lastPosition));
        // The position is restored to the end so later chunks follow this frame.
        stream.Position = currPosition;
    }


    /// <summary>
    /// Writes the header of a frame chunk.
    /// </summary>
    /// <param name="rec">The image data.</param>
    /// <param name="geomInfoSize">Size of the frame payload.</param>
    private void WriteHeaderOfGeometryRecord(BitmapDataReader rec, int geomInfoSize)
    {
        stream.Write(EndianBitConverter.ToBigEndianBytes(1095650630), 0, 4);
        //Write Record size 4 byte
        stream.Write(EndianBitConverter.ToLittleEndianBytes(geomInfoSize + 16), 0, 4);
        //write offset
        stream.Write(EndianBitConverter.ToLittleEndianBytes(rec.GetOffset() / 2), 0, 3);
        stream.Write(EndianBitConverter.ToLittleEndianBytes(rec.GetLength() / 2), 0, 3);
        //write dimensions 
        stream.Write(EndianBitConverter.ToLittleEndianBytes(rec.GetWidth() - 1), 0, 3);
        stream.Write(EndianBitConverter.ToLittleEndianBytes(rec.GetHeight() - 1), 0, 3);
        stream.Write(EndianBitConverter.ToLittleEndianBytes(rec.GetStride()), 0, 3);

        // Bit 0 holds the dirty flag and bit 1 holds "not locked"; for example, dirty and unlocked
        // gives 3.
        byte bits = (byte)((uint)Convert.ToInt32(rec.IsDirty()) + ((uint)Convert.ToInt32(!rec.IsLocked()) << 1));
        stream.Write(new byte[] { bits }, 0, 1);
    }
}
