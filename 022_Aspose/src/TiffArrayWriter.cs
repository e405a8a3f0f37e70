/*
 * Serializes typed TIFF value arrays into a byte buffer. Each override walks its array and hands
 * every element to ByteReader.ToBytes at offset index times element size: 2 for shorts, 4 for
 * ints, uints and floats, and 8 for doubles. The base TiffStreamWriter decides when these hooks
 * run and supplies the buffer, which must hold at least Length times that size in bytes.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Specifies a TIFF writing process to ensure data storing in the appropriate order
/// </summary>
internal sealed class TiffArrayWriter : TiffStreamWriter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TiffArrayWriter"/> class.
    /// </summary>
    /// <param name="stream">A stream.</param>
    public TiffArrayWriter(StreamContainer stream) : base(stream)
    {
    }

    protected override void ProcessWriteDataLong(int[] values, byte[] buffer)
    {
        // Element i fills bytes 4i through 4i+3, so 3 values need a 12-byte buffer. An empty array
        // writes nothing.
        for (var i = 0; i < values.Length; i++)
        {
            ByteReader.ToBytes(values[i], (IList<byte>)buffer, i * 4);
        }
    }

    protected override void ProcessWriteDataULong(uint[] values, byte[] buffer)
    {
        for (var i = 0; i < values.Length; i++)
        {
            // The offset is cast to long and so selects the long-offset ToBytes overload. The
            // product i * 4 is still computed in int.
            ByteReader.ToBytes(values[i], buffer, (long)(i * 4));
        }
    }

    protected override void ProcessWriteDataShort(short[] values, byte[] buffer)
    {
        for (var i = 0; i < values.Length; i++)
        {
            // Two bytes per short, so index 2 starts at offset 4.
            ByteReader.ToBytes(values[i], buffer, (long)(i * 2));
        }
    }

    protected override void ProcessWriteDataUShort(ushort[] values, byte[] buffer)
    {
        for (var i = 0; i < values.Length; i++)
        {
            // UShort uses the same 2-byte stride as the signed variant.
            ByteReader.ToBytes(values[i], buffer, i * 2);
        }
    }

    protected override void ProcessWriteDataFloat(float[] values, byte[] buffer)
    {
        for (var i = 0; i < values.Length; i++)
        {
            // Floats take 4 bytes each, like ints.
            ByteReader.ToBytes(values[i], buffer, i * 4);
        }
    }

    protected override void ProcessWriteDataDouble(double[] values, byte[] buffer)
    {
        for (var i = 0; i < values.Length; i++)
        {
            // Doubles take 8 bytes each, so index 3 starts at offset 24.
            ByteReader.ToBytes(values[i], buffer, i * 8);
        }
    }
}
