/// <summary>
/// Undoes horizontal delta prediction on 4-byte pixels: each byte is added, modulo 256, to the same
/// channel of the previous pixel. CopyPixels decodes pixels and writes them as packed ARGB ints,
/// OnPixelRun advances the same running values without writing, and OnNewRow zeroes them so each
/// row starts from absolute values.
/// </summary>
internal sealed class HorizontalPredictorDecoder : Rgba32Decoder
{
    /// <summary>
    /// Running channel values carry over between calls within one row.
    /// </summary>
    private byte lastRed;

    private byte lastGreen;

    private byte lastBlue;

    private byte lastAlpha;

    /// <param name="destination">Destination pixel data.</param>
    /// <param name="index">Start index in the destination pixel data.</param>
    /// <param name="compressed">Source data</param>
    /// <param name="inputOffset">Start index to begin decoding.</param>
    /// <param name="outputOffset">data Start index.</param>
    /// <param name="count">Pixels count</param>
    protected override void CopyPixels(object destination, ref int index, byte[] compressed, int inputOffset, int outputOffset, int count)
    {
        int temp1;
        int temp2;
        int temp3;
        int temp4;

        int resultPixel;

        // The destination must be an int array, or the cast throws.
        int[] pixels = (int[])destination;
        temp1 = this.lastRed;
        temp2 = this.lastGreen;
        temp3 = this.lastBlue;
        temp4 = this.lastAlpha;

        for (resultPixel = 0; resultPixel < count; resultPixel++)
        {
            // The byte cast wraps the sum, so a previous value of 250 plus a delta of 10 gives 4.
            temp1 = (byte)(compressed[inputOffset] + temp1);
            temp2 = (byte)(compressed[inputOffset + 1] + temp2);
            temp3 = (byte)(compressed[inputOffset + 2] + temp3);
            temp4 = (byte)(compressed[inputOffset + 3] + temp4);

            // Channels are packed with alpha in the top byte, then red, green and blue.
            int alpha = (temp4) << 24;
            int red = (temp1) << 16;
            int green = (temp2) << 8;
            int blue = (temp3);

            int argb = (int)(alpha | red | green | blue);

            pixels[index++] = argb;

            // The source advances by aaty bytes per pixel, while only the first four bytes are
            // read.
            inputOffset += aaty;
        }

        // Saving the last values lets the next call for the same row continue the prediction.
        this.lastRed = (byte)temp1;
        this.lastGreen = (byte)temp2;
        this.lastBlue = (byte)temp3;
        this.lastAlpha = (byte)temp4;
    }

    protected override void OnNewRow()
    {
        this.lastRed = 0;
        this.lastGreen = 0;
        this.lastBlue = 0;
        this.lastAlpha = 0;
    }

    /// <param name="compressed">Source data</param>
    /// <param name="inputOffset">Start index to begin decoding.</param>
    /// <param name="index">Start index in the destination pixel data.</param>
    /// <param name="count">Pixels count</param>
    protected override void OnPixelRun(byte[] compressed, int inputOffset, int index, int count)
    {
        // Revert delta prediction
        int temp1 = lastRed;
        int temp2 = lastGreen;
        int temp3 = lastBlue;
        int temp4 = lastAlpha;

        // Pixels in this run are not written, but the running values still advance, so later
        // pixels in the row decode against the correct predecessor.
        for (int resultPixel = 0; resultPixel < count; resultPixel++)
        {
            temp1 = (byte)(compressed[inputOffset] + temp1);
            temp2 = (byte)(compressed[inputOffset + 1] + temp2);
            temp3 = (byte)(compressed[inputOffset + 2] + temp3);
            temp4 = (byte)(compressed[inputOffset + 3] + temp4);

            inputOffset += aaty;
        }

        this.lastRed = (byte)temp1;
        this.lastGreen = (byte)temp2;
        this.lastBlue = (byte)temp3;
        this.lastAlpha = (byte)temp4;
    }
}
