/*
 * Maps clamped input colour values through a lookup grid read from a ByteReader, using trilinear
 * interpolation over the eight corners of the surrounding cube. Read takes the header bytes and
 * then calls ReadValues, which fills the flat table. BuildOffsets must run before Interpolate,
 * because Interpolate reads the corner offsets it builds. The weights array is scratch storage
 * shared by every Interpolate call on one instance, and Interpolate writes its results back into
 * the caller's array.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal class CubeLut
{
    protected byte[] extraBytes;
    protected byte channelCount;
    protected byte channels;
    protected byte gridPoints;
    protected byte interpMode;
    /// <summary>
    /// Flat table where the first input moves in steps of channels*g*g, the second in steps of
    /// channels*g and the third in steps of channels, with output channels adjacent; it stays null
    /// unless ReadValues sees mode 1 or 2.
    /// </summary>
    protected float[] lutValues;
    /// <summary>
    /// Displacement of each cube corner from the base entry, with bit 0 of the index adding the X
    /// step, bit 1 the Y step and bit 2 the Z step.
    /// </summary>
    protected int[] offsets;
    protected float[] weights;

    public CubeLut(byte inputChannels, byte outputChannels, byte gridSize, byte mode)
    {
        extraBytes = null;
        channelCount = inputChannels;
        channels = outputChannels;
        gridPoints = gridSize;
        interpMode = mode;
        lutValues = null;
        offsets = null;
        weights = new float[8];
    }

    public static CubeLut Create(byte inputChannels, byte outputChannels, byte gridSize, byte mode)
    {
        return PixelFactory.Create(inputChannels, outputChannels, gridSize, mode);
    }

    public void Read(ByteReader reader)
    {
        // Only the first of the 16 grid-size bytes is used, so every input dimension gets the same
        // number of points.
        byte[] gridSizes = reader.d(16);
        interpMode = reader.d();
        extraBytes = reader.d(3);
        gridPoints = gridSizes[0];
        ReadValues(reader);
    }

    public void ReadValues(ByteReader reader)
    {
        // The size is computed in double so that overflow is caught before the int cast; for
        // example, 17 points, 3 inputs and 3 outputs give 17^3*3 = 14739 values.
        double total = Math.Pow((double)gridPoints, (double)channelCount) * channels;
        if (gridPoints < 2 || total > int.MaxValue)
        {
            throw new InvalidDataException("Invalid colour lookup table grid size.");
        }

        int count = (int)total;

        // Any other mode leaves lutValues as it was.
        switch (interpMode)
        {
            case 1:
                lutValues = reader.kmu(count);
                break;

            case 2:
                lutValues = reader.v(count);
                break;
        }
    }

    public virtual void BuildOffsets()
    {
        offsets = new int[8];

        offsets[0] = 0;
        // With 17 points and 3 outputs, the X step is 867, the Y step is 51 and the Z step is 3.
        offsets[1] = channels * gridPoints * gridPoints;
        offsets[2] = channels * gridPoints;
        offsets[3] = offsets[1] + offsets[2];
        offsets[4] = channels;
        offsets[5] = offsets[4] + offsets[1];
        offsets[6] = offsets[4] + offsets[2];
        offsets[7] = offsets[6] + offsets[1];
    }

    public virtual void Interpolate(float[] values)
    {
        for (int i = 0; i < channelCount; i++)
        {
            values[i] = ColorMath2.Clamp01(values[i]);
        }

        // The inputs are already clamped to 0..1, so truncation acts as floor and each base index
        // lies in 0..maxIndex.
        byte maxIndex = (byte)(gridPoints - 1);
        float scaledX = values[0] * maxIndex;
        float scaledY = values[1] * maxIndex;
        float scaledZ = values[2] * maxIndex;

        int baseX = (int)scaledX;
        int baseY = (int)scaledY;
        int baseZ = (int)scaledZ;

        // An input of 1.0 with 17 points gives base 16, which equals maxIndex, so it becomes index
        // 15 with fraction 1; this keeps the +1 corner inside the table.
        StepBack(maxIndex, baseX, scaledX - baseX, out int indexX, out float fracX);
        StepBack(maxIndex, baseY, scaledY - baseY, out int indexY, out float fracY);
        StepBack(maxIndex, baseZ, scaledZ - baseZ, out int indexZ, out float fracZ);

        float invZ = 1f - fracZ;
        float invY = 1f - fracY;
        float invX = 1f - fracX;

        int[] cornerOffsets = offsets;
        // Only the first three inputs choose the cube, so values needs at least three entries and
        // also at least as many as there are output channels.
        int baseOffset = indexX * cornerOffsets[1] + indexY * cornerOffsets[2] + indexZ * cornerOffsets[4];

        float[] cornerWeights = weights;
        cornerWeights[0] = invZ * invY * invX;
        cornerWeights[1] = invZ * invY * fracX;
        cornerWeights[2] = invZ * fracY * invX;
        cornerWeights[3] = invZ * fracY * fracX;
        cornerWeights[4] = fracZ * invY * invX;
        cornerWeights[5] = fracZ * invY * fracX;
        cornerWeights[6] = fracZ * fracY * invX;
        cornerWeights[7] = fracZ * fracY * fracX;

        float[] table = lutValues;
        int outputCount = channels;
        for (int channel = 0; channel < outputCount; channel++)
        {
            double sum = 0d;
            for (int corner = 0; corner < 8; corner++)
            {
                // The sum is accumulated in double, and the weights add up to 1, so the result is
                // a blend of the eight corner entries.
                sum += table[baseOffset + cornerOffsets[corner] + channel] * cornerWeights[corner];
            }

            values[channel] = ColorMath2.Clamp01((float)sum);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static void StepBack(byte maxIndex, ref int index, ref float fraction)
    {
        if (index == maxIndex)
        {
            index = index - 1;
            fraction = 1.0f;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static void StepBack(byte maxIndex, int index, float fraction, out int resultIndex, out float resultFraction)
    {
        if (index == maxIndex)
        {
            index--;
            fraction = 1.0f;
        }

        resultIndex = index;
        resultFraction = fraction;
    }
}
