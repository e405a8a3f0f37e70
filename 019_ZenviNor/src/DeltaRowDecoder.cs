using System.IO;

/// <summary>
/// Decodes delta row compressed data.
/// </summary>
internal sealed class DeltaRowDecoder : DefaultIndexSettings
{
    /// <summary>
    /// Decodes the rows into the image.
    /// </summary>
    /// <param name="image">The image<see cref="IImageData"/>.</param>
    /// <param name="data">The data<see cref="byte[]"/>.</param>
    /// <param name="length">The length<see cref="int"/>.</param>
    /// <param name="wordSize">The wordSize<see cref="BinaryWriterBase"/>.</param>
    /// <param name="isColor16bit">The isColor16bit<see cref="bool"/>.</param>
    /// <returns>The <see cref="int"/>.</returns>
    public static int DecodeRows(IImageData image, byte[] data, int length, BinaryWriterBase wordSize, bool isColor16bit)
    {
        int total = 0;

        // Input shorter than 2 bytes cannot hold a row length, so nothing is decoded.
        if (data.Length < 2)
        {
            return 0;
        }

        if (length > data.Length)
        {
            length = data.Length;
        }

        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));

        int position = 0;
        // At least two bytes must remain before the 16-bit row length is read.
        while (position < length && position + 1 < length)
        {
            // The length is signed 16-bit, so a stored value of 0x8000 or above reads as a
            // negative number.
            int rowLength = reader.ReadInt16();
            position += 2;

            CompressionMode2 mode = CompressionMode2.DELTA_ROW;

            byte[] rowData = null;

            // A zero length reads no bytes and passes null data with a count of 0 along with the
            // duplicate mode.
            if (rowLength == 0)
            {
                //// repeat previous row
                mode = CompressionMode2.DUPLICATE_ROW;
            }
            else
            {
                if (rowLength < 0)
                {
                    break; //// invalid data
                }

                // A row that runs past the limit is cut to the bytes that remain. For example, at
                // position 10 with a limit of 14, a stored length of 8 becomes 4.
                if (position + rowLength > length)
                {
                    rowLength = length - position;
                }

                rowData = reader.ReadBytes(rowLength);
            }

            int written = image.WriteBytes(rowData, 0, rowLength, mode, isColor16bit);

            // The writer reports bad data with -1; decoding stops there and returns the total
            // written up to that point.
            if (written == -1)
            {
                break; //// invalid data
            }

            total += written;
            position += rowLength;
        }

        return total;
    }
}
