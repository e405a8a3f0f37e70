/// <summary>
/// Looks up four channel values in a lookup table laid out as a 4-D grid and blends the 16 corners
/// of the surrounding cell, weighting each corner by a product of linear fractions along the four
/// axes. InitializeStep builds the table of corner offsets from _xstep (values stored per grid
/// point) and _ystep (grid points per axis). Interpolate reads that table, so InitializeStep must
/// run first and again whenever either step changes. Interpolate reads its inputs from pix[0..3]
/// and writes the blended results back into pix[0.._xstep-1].
/// </summary>
internal sealed class BicubicInterpolator : PixelBlockDecoder
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BicubicInterpolator"/> class.
    /// </summary>
    public BicubicInterpolator(byte r, byte g, byte b, byte a) : base(r, g, b, a)
    {
        _weights = new float[16];
    }

    public override void InitializeStep()
    {
        // Samples is laid out as [x][y][z][w][value], so the strides are _xstep for w,
        // _xstep*_ystep for z, _xstep*_ystep² for y and _xstep*_ystep³ for x. Entries 1, 2, 4 and
        // 8 hold these strides, and any other entry s is the sum of the strides for the bits set
        // in s. For example, offsets[5] is the x stride plus the z stride.
        _offsets = new int[16];

        _offsets[0] = 0;
        _offsets[1] = _xstep * _ystep * _ystep * _ystep;
        _offsets[2] = _xstep * _ystep * _ystep;
        _offsets[3] = _offsets[2] + _offsets[1];
        _offsets[4] = _xstep * _ystep;
        _offsets[5] = _offsets[4] + _offsets[1];
        _offsets[6] = _offsets[4] + _offsets[2];
        _offsets[7] = _offsets[4] + _offsets[3];
        _offsets[8] = _xstep;
        _offsets[9] = _offsets[8] + _offsets[1];
        _offsets[10] = _offsets[8] + _offsets[2];
        _offsets[11] = _offsets[8] + _offsets[3];
        _offsets[12] = _offsets[8] + _offsets[4];
        _offsets[13] = _offsets[8] + _offsets[5];
        _offsets[14] = _offsets[8] + _offsets[6];
        _offsets[15] = _offsets[8] + _offsets[7];
    }

    public override void Interpolate(float[] pix)
    {
        // All four axes use _ystep grid points, so _ystep - 1 is the highest grid index on each
        // axis.
        byte xstepsk1 = (byte) (_ystep - 1);
        byte ystepsk1 = (byte) (_ystep - 1);
        byte zstepsk1 = (byte) (_ystep - 1);
        byte wstepsk1 = (byte) (_ystep - 1);
        // Scales each input to a grid coordinate. For example, with _ystep = 17, a clamped 0.5
        // becomes 8.0, which gives x1 = 8 and xf = 0.
        float xd = ColorMath2.ClampUnit(pix[0]) * xstepsk1;
        float yd = ColorMath2.ClampUnit(pix[1]) * ystepsk1;
        float zd = ColorMath2.ClampUnit(pix[2]) * zstepsk1;
        float wd = ColorMath2.ClampUnit(pix[3]) * wstepsk1;
        int x1 = (int) xd;
        int y1 = (int) yd;
        int z1 = (int) zd;
        int w1 = (int) wd;
        float xf = xd - x1;
        float yf = yd - y1;
        float zf = zd - z1;
        float wf = wd - w1;
        int x2;
        int y2;
        int z2;
        int w2;
        float fx1, fy1, fz1, fw1;
        // AdjustIndex turns the grid maximum, the whole index and the fraction into the base index
        // (x2…) and the fraction (fx1…) that weights the upper corner on that axis.
        PixelBlockDecoder.AdjustIndex(xstepsk1, x1, xf, out x2, out fx1);
        PixelBlockDecoder.AdjustIndex(ystepsk1, y1, yf, out y2, out fy1);
        PixelBlockDecoder.AdjustIndex(zstepsk1, z1, zf, out z2, out fz1);
        PixelBlockDecoder.AdjustIndex(wstepsk1, w1, wf, out w2, out fw1);
        float fx2 = 1.0f - fx1;
        float fy2 = 1.0f - fy1;
        float fz2 = 1.0f - fz1;
        float fw2 = 1.0f - fw1;
        int[] offsets = _offsets;
        // Start of the cell's base corner in Samples. Adding offsets[s] to it reaches each of the
        // other corners.
        int pos = (x2 * offsets[1] + y2 * offsets[2] + z2 * offsets[4] + w2 * offsets[8]);
        float[] w = new float[16];
        // Bit 0 of s picks the x side, bit 1 picks y, bit 2 picks z and bit 3 picks w, matching
        // the offsets table. A set bit uses f?1, otherwise f?2. The 16 weights add up to 1.
        w[0] = fx2 * fy2 * fz2 * fw2;
        w[1] = fx1 * fy2 * fz2 * fw2;
        w[2] = fx2 * fy1 * fz2 * fw2;
        w[3] = fx1 * fy1 * fz2 * fw2;
        w[4] = fx2 * fy2 * fz1 * fw2;
        w[5] = fx1 * fy2 * fz1 * fw2;
        w[6] = fx2 * fy1 * fz1 * fw2;
        w[7] = fx1 * fy1 * fz1 * fw2;
        w[8] = fx2 * fy2 * fz2 * fw1;
        w[9] = fx1 * fy2 * fz2 * fw1;
        w[10] = fx2 * fy1 * fz2 * fw1;
        w[11] = fx1 * fy1 * fz2 * fw1;
        w[12] = fx2 * fy2 * fz1 * fw1;
        w[13] = fx1 * fy2 * fz1 * fw1;
        w[14] = fx2 * fy1 * fz1 * fw1;
        w[15] = fx1 * fy1 * fz1 * fw1;
        float[] lut_weights = Samples;
        int t = 0;
        // Each of the _xstep output values is a weighted sum over the same 16 corners, shifted by
        // t. The inputs were read before this loop, so overwriting pix in place does no harm. pix
        // must hold at least max(4, _xstep) entries.
        for (int i = 0; i < _xstep; i++)
        {
            float sum = 0f;
            for (int s = 0; s < 16; s++)
            {
                sum += lut_weights[pos + offsets[s] + t] * w[s];
            }

            pix[t] = ColorMath2.ClampUnit(sum);
            ++t;
        }
    }
}
