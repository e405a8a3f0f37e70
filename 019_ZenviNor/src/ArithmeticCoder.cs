/// <summary>
/// Writes anti-aliased coverage into the source returned by GetSource, splitting a 16.16
/// fixed-point vertical position between two neighbouring rows. ComputeSpan does this for one
/// pixel, passing each alpha through MathUtil2.bzog together with coverage, while ComputeOffset
/// does it for a run from start to end, taking the alphas straight from the fraction.
/// </summary>
internal sealed class ArithmeticCoder : RenderSourceBase
{
    public override int ComputeSpan(int x, int position, int extent, int coverage)
    {
        short[] runs = new short[2];
        byte[] alphas = new byte[1];
        runs[0] = 1;
        runs[1] = 0;
        // Adding 32768 (half a unit) before the shift rounds the row. For example, 0x00028000
        // becomes 0x00030000, so row is 3 and fraction is 0, and row 2 receives the 255 share.
        position += 32768;
        int row = position >> 16;
        byte fraction = (byte)(position >> 8);
        uint alpha = (uint)MathUtil2.bzog(fraction, coverage);
        if (alpha != 0)
        {
            alphas[0] = (byte)alpha;
            GetSource().__n50a6c858d793bea7203d606a(x, row, alphas, runs);
        }

        alpha = (uint)MathUtil2.bzog(255 - fraction, coverage);
        if (alpha != 0)
        {
            alphas[0] = (byte)alpha;
            GetSource().__n50a6c858d793bea7203d606a(x, row - 1, alphas, runs);
        }

        // Subtracting the same offset again hands the caller back the position it passed in.
        return position - 32768;
    }

    public override int ComputeOffset(int start, int end, int position, int coverage)
    {
        short[] runs = new short[2];
        byte[] alphas = new byte[1];
        int width = end - start;
        // The run covers width pixels, and a width above 32767 wraps in the short cast.
        runs[0] = ((short)width);
        runs[1] = 0;
        position += 32768;
        int row = position >> 16;
        byte alpha = (byte)(position >> 8);
        if (alpha != 0)
        {
            alphas[0] = alpha;
            GetSource().__n50a6c858d793bea7203d606a(start, row, alphas, runs);
        }

        // The two rows split the weight as fraction and 255 minus fraction, and a row whose share
        // is zero is not written.
        alpha = (byte)(255 - alpha);
        if (alpha != 0)
        {
            alphas[0] = alpha;
            GetSource().__n50a6c858d793bea7203d606a(start, row - 1, alphas, runs);
        }

        return position - 32768;
    }
}
