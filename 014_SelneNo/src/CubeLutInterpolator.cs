/// <summary>
/// Interpolates a four-input lookup table. Each input in values[0..3] is clamped and scaled to the
/// grid, giving a cell and a fractional weight per axis. Each output channel is the clamped,
/// weighted sum of the 16 corners of that cell. ComputeOffsets must run before Interpolate, because
/// it fills the corner offsets that Interpolate reads; the grid size, channel count and table come
/// from the base Lut. Outputs overwrite values in place, but only after all four inputs have been
/// read.
/// </summary>
internal sealed class CubeLutInterpolator : Lut
{
    public CubeLutInterpolator(byte A, byte R, byte G, byte B)
        : base(A, R, G, B)
    {
        scratch = new float[16];
    }

    /// <summary>
    /// Corner k steps one grid point along axis 0 for bit 0, axis 1 for bit 1, axis 2 for bit 2 and
    /// axis 3 for bit 3, so offsets[k] is the sum of those axis strides. The strides are
    /// channels·size³ for axis 0, channels·size² for axis 1, channels·size for axis 2 and channels
    /// for axis 3. Example: with size 17 and 3 channels, offsets[1] = 14739 and offsets[15] = 14739
    /// + 867 + 51 + 3 = 15660.
    /// </summary>
    public override void ComputeOffsets()
    {
        offsets = new int[16];
        offsets[0] = 0;
        offsets[1] = channels * size * size * size;
        offsets[2] = channels * size * size;
        offsets[3] = offsets[2] + offsets[1];
        offsets[4] = channels * size;
        offsets[5] = offsets[4] + offsets[1];
        offsets[6] = offsets[4] + offsets[2];
        offsets[7] = offsets[4] + offsets[3];
        offsets[8] = channels;
        offsets[9] = offsets[8] + offsets[1];
        offsets[10] = offsets[8] + offsets[2];
        offsets[11] = offsets[8] + offsets[3];
        offsets[12] = offsets[8] + offsets[4];
        offsets[13] = offsets[8] + offsets[5];
        offsets[14] = offsets[8] + offsets[6];
        offsets[15] = offsets[8] + offsets[7];
    }

    public override void Interpolate(float[] values)
    {
        byte max0 = (byte)(size - 1);
        byte max1 = (byte)(size - 1);
        byte max2 = (byte)(size - 1);
        byte max3 = (byte)(size - 1);
        // Example: size 17 gives max 16, so a clamped input of 0.3 scales to 4.8, giving index 4
        // and fraction 0.8.
        float scaled0 = ColorMath.Clamp(values[0]) * max0;
        float scaled1 = ColorMath.Clamp(values[1]) * max1;
        float scaled2 = ColorMath.Clamp(values[2]) * max2;
        float scaled3 = ColorMath.Clamp(values[3]) * max3;
        int index0 = (int)scaled0;
        int index1 = (int)scaled1;
        int index2 = (int)scaled2;
        int index3 = (int)scaled3;
        float fraction0 = scaled0 - index0;
        float fraction1 = scaled1 - index1;
        float fraction2 = scaled2 - index2;
        float fraction3 = scaled3 - index3;
        // Lut.AdjustIndex derives the cell and weight actually used from the top index max, the
        // integer index and the fraction.
        Lut.AdjustIndex(max0, index0, fraction0, out int cell0, out float weight0);
        Lut.AdjustIndex(max1, index1, fraction1, out int cell1, out float weight1);
        Lut.AdjustIndex(max2, index2, fraction2, out int cell2, out float weight2);
        Lut.AdjustIndex(max3, index3, fraction3, out int cell3, out float weight3);
        float inverse3 = 1f - weight3;
        float inverse2 = 1f - weight2;
        float inverse1 = 1f - weight1;
        float inverse0 = 1f - weight0;
        int[] cornerOffsets = offsets;
        // Table position of corner 0, found by multiplying each axis cell by that axis stride.
        int baseOffset = cell0 * cornerOffsets[1] + cell1 * cornerOffsets[2] + cell2 * cornerOffsets[4] + cell3 * cornerOffsets[8];
        float[] cornerWeights = new float[16];
        // Each corner weight takes the axis weight where the corner's bit is set and one minus it
        // elsewhere, so the 16 weights sum to 1. Example: with weight0 0.8 and the other weights
        // 0, corner 0 gets 0.2, corner 1 gets 0.8 and the rest get 0.
        cornerWeights[0] = inverse3 * inverse2 * inverse1 * inverse0;
        cornerWeights[1] = inverse3 * inverse2 * inverse1 * weight0;
        cornerWeights[2] = inverse3 * inverse2 * weight1 * inverse0;
        cornerWeights[3] = inverse3 * inverse2 * weight1 * weight0;
        cornerWeights[4] = inverse3 * weight2 * inverse1 * inverse0;
        cornerWeights[5] = inverse3 * weight2 * inverse1 * weight0;
        cornerWeights[6] = inverse3 * weight2 * weight1 * inverse0;
        cornerWeights[7] = inverse3 * weight2 * weight1 * weight0;
        cornerWeights[8] = weight3 * inverse2 * inverse1 * inverse0;
        cornerWeights[9] = weight3 * inverse2 * inverse1 * weight0;
        cornerWeights[10] = weight3 * inverse2 * weight1 * inverse0;
        cornerWeights[11] = weight3 * inverse2 * weight1 * weight0;
        cornerWeights[12] = weight3 * weight2 * inverse1 * inverse0;
        cornerWeights[13] = weight3 * weight2 * inverse1 * weight0;
        cornerWeights[14] = weight3 * weight2 * weight1 * inverse0;
        cornerWeights[15] = weight3 * weight2 * weight1 * weight0;
        float[] table = weights;
        // values must hold at least four entries and at least channels entries.
        for (int channel = 0; channel < channels; channel++)
        {
            float sum = 0f;
            for (int corner = 0; corner < 16; corner++)
            {
                sum += table[baseOffset + cornerOffsets[corner] + channel] * cornerWeights[corner];
            }

            values[channel] = ColorMath.Clamp(sum);
        }
    }
}
