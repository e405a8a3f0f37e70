/// <summary>
/// Draws an anti-aliased line one column at a time by splitting each pixel's coverage between two
/// neighbouring rows of the source renderer. The y value is 16.16 fixed point: bits 16 and up pick
/// the row, bits 8 to 15 give that row's share, and the complement goes to the row above.
/// ComputeSpan draws one column with both shares scaled by alpha, while ComputeOffset walks x up to
/// xEnd without alpha. Both methods return the y for the next column.
/// </summary>
internal sealed class RowDitherer : RenderSourceBase
{
    /// <inheritdoc />
    public override int ComputeSpan(int x, int y, int gradient, int alpha)
    {
        short[] runs = new short[2];
        byte[] values = new byte[1];
        uint intensity;
        runs[0] = 1;
        runs[1] = 0;
        // Adding half a unit (32768) moves the split point. For example, y = 5.5 (0x58000) becomes
        // 0x60000, so row 6 gets share 0 and is skipped, while row 5 gets 255.
        y += 32768; /* Adjust for shift correction */
        FrameRenderer renderer = GetSource();
        int row = y >> 16;
        byte fraction = (byte)(y >> 8);
        intensity = (uint)MathUtil2.MultiplyAlpha(fraction, alpha);
        if (intensity != 0u)
        {
            values[0] = (byte)intensity;
            renderer.WriteIndexedRow(x, row, values, runs);
        }
        intensity = (uint)MathUtil2.MultiplyAlpha(255 - fraction, alpha);
        if (intensity != 0u)
        {
            values[0] = (byte)intensity;
            renderer.WriteIndexedRow(x, row - 1, values, runs);
        }
        y += gradient;
        /* Return to true coordinate */
        return y - 32768;
    }
    /// <inheritdoc />
    public override int ComputeOffset(int x, int xEnd, int y, int gradient)
    {
        short[] runs = new short[2];
        byte[] values = new byte[1];
        byte intensity;
        runs[0] = 1;
        runs[1] = 0;
        y += 32768; /* Adjust for shift correction */
        FrameRenderer renderer = GetSource();
        // The do-while writes at least one column, even when x already equals or exceeds xEnd.
        do
        {
            int row = y >> 16;
            intensity = (byte)(y >> 8);
            if (intensity != 0)
            {
                values[0] = intensity;
                renderer.WriteIndexedRow(x, row, values, runs);
            }
            intensity = (byte)(255 - intensity);
            if (intensity != 0)
            {
                values[0] = intensity;
                renderer.WriteIndexedRow(x, row - 1, values, runs);
            }
            y += gradient;
            x++;
        }
        while (x < xEnd);
        /* Return to true coordinate */
        return y - 32768;
    }
}
