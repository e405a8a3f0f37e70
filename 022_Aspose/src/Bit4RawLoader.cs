/*
 * Expands each row of packed 4-bit samples, high nibble first, into one byte per sample. It then
 * hands the new buffer, with the unchanged rectangle, points and options, to the wrapped loader.
 * Samples stay 0..15 when raw values are kept and are scaled to 0..255 otherwise.
 */
using System;
using Aspose.PSD;

/// <summary>
/// Expands packed 4-bit samples to one byte per sample and passes them to another raw data loader.
/// </summary>
internal sealed class Bit4RawLoader : Aspose.PSD.IPartialRawDataLoader
{
    private readonly bool keepRawValues;
    private readonly Aspose.PSD.IPartialRawDataLoader nextLoader;

    public Bit4RawLoader(bool rawValues, Aspose.PSD.IPartialRawDataLoader loader)
    {
        keepRawValues = rawValues;
        nextLoader = loader;
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
    {
        Process(rectangle, data, start, end, null);
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
    {
        int outIndex, bitsLeft;
        byte[] result;
        int row, column, inIndex, current, sample;
        int width = rectangle.Width;
        bool raw = keepRawValues;

        result = new byte[data.Length * 2];
        inIndex = 0;
        outIndex = 0;
        for (row = 0; row < rectangle.Height; ++row)
        {
            // Resetting per row makes each row start on a fresh byte, so with an odd width the low
            // nibble of a row's last byte is skipped.
            bitsLeft = 0;
            current = 0;

            for (column = 0; column < width; ++column)
            {
                if (bitsLeft <= 0)
                {
                    current = data[inIndex++];
                    // With 5 bits left the shift is 4, giving the high nibble; then 1 bit is left,
                    // giving shift 0 and the low nibble. After that the count goes negative and
                    // the next byte is read.
                    bitsLeft = 5;
                }

                sample = (current >> (bitsLeft - 1)) & 0xF;
                bitsLeft = bitsLeft - 4;

                if (raw)
                {
                    result[outIndex++] = (byte)sample;
                }
                else
                {
                    // Multiplying by 17 maps 0..15 onto 0..255; for example 10 becomes 170 and 15
                    // becomes 255.
                    result[outIndex++] = (byte)System.Math.Floor(sample * 17 + 0.5);
                }
            }
        }

        // Check resulted buffer length
        if (outIndex < result.Length)
        {
            Array.Resize(ref result, outIndex);
        }

        nextLoader.Process(rectangle, result, start, end, loadOptions);
    }
}
