/// <summary>
/// Expands rows of 2-bit pixels into one byte per pixel and passes the result to the next stage
/// with the same area, points and appearance. Each pixel is either kept as its raw value 0–3 or
/// scaled to 0, 85, 170 or 255.
/// </summary>
internal sealed class GrayscaleFilter : IRenderOptions2
{
    private readonly bool keepRawValues;
    private readonly IRenderOptions2 next;
    public GrayscaleFilter(bool keepRawValues, IRenderOptions2 next)
    {
        this.keepRawValues = keepRawValues;
        this.next = next;
    }

    public void ProcessData(ZenviNor.Rectangle area, byte[] data, ZenviNor.Point start, ZenviNor.Point end)
    {
        ProcessData(area, data, start, end, null);
    }

    public void ProcessData(ZenviNor.Rectangle area, byte[] data, ZenviNor.Point start, ZenviNor.Point end, EntityAppearance appearance)
    {
        int outIndex, bitPosition;
        // Four 2-bit pixels fit in one byte, so four output bytes per input byte is the most that
        // can be needed. The excess is trimmed after the loop.
        byte[] output = new byte[data.Length * 4];
        int row, column, inIndex, current, value;
        int width = area.Width;
        bool raw = keepRawValues;
        inIndex = 0;
        outIndex = 0;
        for (row = 0; row < area.Height; row++)
        {
            // The bit position resets on every row, so each row starts on a fresh input byte and
            // any unused low bits at the end of a row are skipped.
            bitPosition = 0;
            current = 0;
            for (column = 0; column < width; column++)
            {
                if (bitPosition <= 0)
                {
                    current = data[inIndex++];
                    bitPosition = 7;
                }

                // The bit position steps 7, 5, 3, 1, so the shift is 6, 4, 2, 0 and pixels are
                // read from the high bits down. At -1 the next byte is loaded.
                value = current >> bitPosition - 1 & 3;
                bitPosition -= 2;
                if (raw)
                {
                    output[outIndex++] = (byte)value;
                }
                else
                {
                    // Scaling by 85 maps 3 to 255 and 2 to 170. Adding 0.5 before Floor rounds to
                    // the nearest integer.
                    output[outIndex++] = (byte)System.Math.Floor(value * 85d + 0.5);
                }
            }
        }

        // Trimming is needed when rows leave bytes partly unused; for example, width 3 reads one
        // byte per row but writes only 3 of the 4 possible output bytes.
        if (outIndex < output.Length)
        {
            System.Array.Resize<byte>(ref output, outIndex);
        }

        next.ProcessData(area, output, start, end, appearance);
    }
}
