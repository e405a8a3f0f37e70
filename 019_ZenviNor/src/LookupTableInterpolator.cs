/// <summary>
/// Does four-dimensional linear interpolation in a color lookup table that holds channels outputs
/// per grid point and order points per axis. ComputeOffsets must run first: it fills the 16 corner
/// offsets that Interpolate adds to a cell's base index. Bit 0 of a corner index steps axis 0, bit
/// 1 steps axis 1, bit 2 steps axis 2 and bit 3 steps axis 3.
/// </summary>
internal sealed class LookupTableInterpolator : ColorLut
{
    public override void ComputeOffsets()
    {
        _offsets = new int[16];
        _offsets[0] = 0;
        // Axis strides are channels*order^3, channels*order^2, channels*order and channels. For
        // example, channels 3 and order 17 give 14739, 867, 51 and 3, and the other offsets are
        // sums of these.
        _offsets[1] = channels * _order * _order * _order;
        _offsets[2] = channels * _order * _order;
        _offsets[3] = _offsets[2] + _offsets[1];
        _offsets[4] = channels * _order;
        _offsets[5] = _offsets[4] + _offsets[1];
        _offsets[6] = _offsets[4] + _offsets[2];
        _offsets[7] = _offsets[4] + _offsets[3];
        _offsets[8] = channels;
        _offsets[9] = _offsets[8] + _offsets[1];
        _offsets[10] = _offsets[8] + _offsets[2];
        _offsets[11] = _offsets[8] + _offsets[3];
        _offsets[12] = _offsets[8] + _offsets[4];
        _offsets[13] = _offsets[8] + _offsets[5];
        _offsets[14] = _offsets[8] + _offsets[6];
        _offsets[15] = _offsets[8] + _offsets[7];
    }

    public override void
        Interpolate(float[] values)
    {
        var max0 = (byte) (_order - 1);
        var max1 = (byte) (_order - 1);
        var max2 = (byte) (_order - 1);
        var max3 = (byte) (_order - 1);

        // Reads values[0] to values[3], so the array needs at least four entries. Each value is
        // clamped to 0..1 and scaled: with order 17, an input of 0.5 gives 8.0, so cell 8 and
        // fraction 0.
        var pos0 = ColorMath2.Clamp01(values[0]) * max0;
        var pos1 = ColorMath2.Clamp01(values[1]) * max1;
        var pos2 = ColorMath2.Clamp01(values[2]) * max2;
        var pos3 = ColorMath2.Clamp01(values[3]) * max3;

        var cell0 = (int) pos0;
        var cell1 = (int) pos1;
        var cell2 = (int) pos2;
        var cell3 = (int) pos3;

        var frac0 = pos0 - cell0;
        var frac1 = pos1 - cell1;
        var frac2 = pos2 - cell2;
        var frac3 = pos3 - cell3;

        // ComputeCell may adjust each cell and fraction by reference before they feed the base
        // index and the weights.
        ComputeCell(max0, ref cell0, ref frac0);
        ComputeCell(max1, ref cell1, ref frac1);
        ComputeCell(max2, ref cell2, ref frac2);
        ComputeCell(max3, ref cell3, ref frac3);

        var inv3 = 1.0f - frac3;
        var inv2 = 1.0f - frac2;
        var inv1 = 1.0f - frac1;
        var inv0 = 1.0f - frac0;

        var baseIndex = cell0 * _offsets[1] + cell1 * _offsets[2] + cell2 * _offsets[4] +
                 cell3 * _offsets[8];
        var weights = new float[16];
        // Each weight picks frac or 1-frac per axis by the same bits as its offset, so the weights
        // sum to 1. With frac0 0.25 and the others 0, only weights[0]=0.75 and weights[1]=0.25 are
        // non-zero.
        weights[0] = inv3 * inv2 * inv1 * inv0;
        weights[1] = inv3 * inv2 * inv1 * frac0;
        weights[2] = inv3 * inv2 * frac1 * inv0;
        weights[3] = inv3 * inv2 * frac1 * frac0;
        weights[4] = inv3 * frac2 * inv1 * inv0;
        weights[5] = inv3 * frac2 * inv1 * frac0;
        weights[6] = inv3 * frac2 * frac1 * inv0;
        weights[7] = inv3 * frac2 * frac1 * frac0;
        weights[8] = frac3 * inv2 * inv1 * inv0;
        weights[9] = frac3 * inv2 * inv1 * frac0;
        weights[10] = frac3 * inv2 * frac1 * inv0;
        weights[11] = frac3 * inv2 * frac1 * frac0;
        weights[12] = frac3 * frac2 * inv1 * inv0;
        weights[13] = frac3 * frac2 * inv1 * frac0;
        weights[14] = frac3 * frac2 * frac1 * inv0;
        weights[15] = frac3 * frac2 * frac1 * frac0;

        for (var channel = 0; channel < channels; channel++)
        {
            var sum = 0.0f;

            for (var corner = 0; corner < 16; corner++)
                sum += floatTable[baseIndex + _offsets[corner] + channel] * weights[corner];

            // Overwriting values is fine here because all four inputs were already captured in
            // pos0..pos3.
            values[channel] = ColorMath2.Clamp01(sum);
        }
    }
}
