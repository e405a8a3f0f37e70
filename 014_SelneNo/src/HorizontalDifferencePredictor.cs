using System;

using SelneNo;

/// <summary>
/// Class that undoes horizontal differencing of decoded rows.
/// </summary>
internal sealed class HorizontalDifferencePredictor : PackedPixelDecoder
{
    /// <summary>
    /// bytes per row
    /// </summary>
    private readonly int rowByteCount;
    /// <summary>
    /// temp buffer for decode
    /// </summary>
    private readonly byte[] previousRow;

    /// <summary>
    /// Initializes a new instance of the <see cref="HorizontalDifferencePredictor"/> class.
    /// </summary>
    /// <param name="pixelsInScanline">The pixels in scanline.</param>
    /// <param name="width">The width.</param>
    /// <param name="bitsPerPixel">The bits per pixel.</param>
    /// <param name="rect">The rect.</param>
    public HorizontalDifferencePredictor(int pixelsInScanline, int width, int bitsPerPixel, Rectangle rect)
        : base(pixelsInScanline, width, bitsPerPixel, rect)
    {
        // Integer division drops the remainder. For example, 100 gives 12 bytes per row and the
        // trailing 4 are ignored.
        rowByteCount = pixelsInScanline / 8;
        previousRow = new byte[rowByteCount];
    }

    /// <summary>
    /// Adds the horizontal differences to the given rows in place.
    /// </summary>
    protected override void CopyPixels(ref int outLength, byte[] buffer, int offset, int lineWidth, int bufferLength)
    {
        // The accumulator starts from the last row of the previous call, so decoding continues
        // across calls.
        int[] temp = new int[rowByteCount];
        for (int i = 0; i < rowByteCount; i++)
        {
            temp[i] = previousRow[i];
        }

        // bufferLength counts rows here. The buffer must hold offset + bufferLength * rowByteCount
        // bytes.
        for (int j = 0; j < bufferLength; j++)
        {
            for (int i = 0; i < rowByteCount; i++)
            {
                // Each byte is added to the byte at the same index in the previous row, wrapping
                // modulo 256. For example, 250 + 10 gives 4.
                temp[i] = (byte)(buffer[offset + i] + temp[i]);
                buffer[offset + i] = (byte)temp[i];
            }

            offset += rowByteCount;
        }

        outLength += bufferLength;

        // copy last row into temporal buffer
        for (int i = 0; i < rowByteCount; i++)
        {
            // The last decoded row is kept as the base for the next call.
            previousRow[i] = (byte)temp[i];
        }
    }

    /// <summary>
    /// Event handler to clear current horizontal difference.
    /// </summary>
    protected override void OnRowStart()
    {
        // A new row start resets the base to zero.
        Array.Clear(previousRow, 0, previousRow.Length);
    }

    /// <summary>
    /// Tracks the horizontal differences of skipped rows.
    /// </summary>
    /// <param name="buffer">byte[]</param>
    /// <param name="offset">int</param>
    /// <param name="lineWidth">int</param>
    /// <param name="bufferLength">int</param>
    protected override void OnPixelsSkipped(byte[] buffer, int offset, int lineWidth, int bufferLength)
    {
        // Skipped rows are accumulated without writing to the buffer, so rows after them still
        // decode from the correct base.
        int[] temp = new int[rowByteCount];
        for (int i = 0; i < rowByteCount; i++)
        {
            temp[i] = previousRow[i];
        }

        for (int j = 0; j < bufferLength; j++)
        {
            for (int i = 0; i < rowByteCount; i++)
            {
                temp[i] = (byte)(buffer[offset + i] + temp[i]);
            }

            offset += rowByteCount;
        }

        // copy last row into temporal buffer
        for (int i = 0; i < rowByteCount; i++)
        {
            previousRow[i] = (byte)temp[i];
        }
    }
}
