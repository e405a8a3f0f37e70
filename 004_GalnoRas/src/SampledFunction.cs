/*
 * Builds and writes a sampled color function with one input and three outputs. CreateFromSpec
 * turns a spec's weights and blend values, or its children's positions and colors, into rows
 * holding a position plus red, green and blue values in 0..1. Create then derives the min/max
 * bounds of each column and calls Resample, which replaces unevenly spaced rows with 256 evenly
 * spaced, linearly interpolated rows. WriteSamples quantises each column to a byte against its
 * bounds and emits only the color bytes.
 */
using System;

internal sealed class SampledFunction
{
    internal void WriteSamples(PdfWriter writer)
    {
        // The quantisation below assumes one byte per value.
        bool flag = bitsPerSample != 8;
        if (flag)
        {
            throw new NotImplementedException("Only 8 bit per sample functions supported so far.");
        }

        int num = sampleCount;
        byte[][] array = new byte[num][];
        for (int i = 0; i < num; i++)
        {
            array[i] = new byte[domainCount + rangeCount];
        }

        // Each column, whether position or color channel, is scaled against its own min/max pair,
        // taken from domain for input columns and from range for output columns.
        for (int j = 0; j < domainCount + rangeCount; j++)
        {
            double value;
            double value2;
            if (j < domainCount)
            {
                value = domain[j * 2];
                value2 = domain[j * 2 + 1];
            }
            else
            {
                value = range[(j - domainCount) * 2];
                value2 = range[(j - domainCount) * 2 + 1];
            }

            // When FloatComparer.aswm holds for the span, the scale falls back to 1 instead of 255
            // divided by the span. With a 0..1 span, a sample of 0.5 gives Math.Round(127.5),
            // which rounds to the even value 128.
            bool flag3 = FloatComparer.aswm(value2 - value);
            double num2 = flag3 ? 1.0 : (255.0 / (value2 - value));
            for (int k = 0; k < num; k++)
            {
                double num3 = samples[k][j];
                array[k][j] = (byte)Math.Round((num3 - value) * num2);
            }
        }

        // Only range columns are written, row by row, so a 256-row RGB table yields 768 bytes and
        // the quantised position column is never emitted.
        for (int l = 0; l < num; l++)
        {
            for (int m = domainCount; m < domainCount + rangeCount; m++)
            {
                writer.caws(array[l][m]);
            }
        }
    }

    internal static SampledFunction CreateFromSpec(BoundedElement2 spec)
    {
        int num;
        float[][] array;
        if (spec.GetChildren() == null)
        {
            float[] array2 = spec.GetSampleWeights();
            bool flag = array2 == null;
            if (flag)
            {
                array2 = DefaultWeights;
            }

            float[] array3 = spec.GetSampleValues();
            bool flag2 = array3 == null;
            if (flag2)
            {
                array3 = DefaultValues;
            }

            // This builds one row per weight plus a final row at position 1 holding the alignment
            // color, so the default weights {0, 1} produce three rows.
            num = array2.Length + 1;
            array = new float[num][];
            for (int j = 0; j < num; j++)
            {
                array[j] = new float[4];
            }

            array[num - 1][0] = 1f;
            for (int component = 0; component < 3; component++)
            {
                array[num - 1][component + 1] = GetComponent(spec.GetAlignment(), component);
            }

            for (int i = 0; i < num - 1; i++)
            {
                // A weight above 1 leaves that row's position at its default of 0.
                float num7 = array2[i];
                bool flag3 = num7 <= 1f;
                if (flag3)
                {
                    array[i][0] = num7;
                }

                for (int component = 0; component < 3; component++)
                {
                    // Each channel blends alignment and anchor by the row's value: 1 gives pure
                    // alignment, 0 gives pure anchor, and 0.25 gives 0.25 of alignment plus 0.75
                    // of anchor. The values array is indexed by weight index, so it needs at least
                    // as many entries as there are weights.
                    float num8 = array3[i] * GetComponent(spec.GetAlignment(), component);
                    float num9 = 1f - array3[i];
                    float num10 = GetComponent(spec.GetAnchor(), component);
                    array[i][component + 1] = num8 + num9 * num10;
                }
            }
        }
        else
        {
            num = spec.GetChildren().Length;
            array = new float[num][];
            for (int j = 0; j < num; j++)
            {
                array[j] = new float[4];
            }

            for (int i = 0; i < num; i++)
            {
                // Column 0 takes the child's aodr() value and columns 1 to 3 take the channels of
                // its aodq() color.
                array[i][0] = spec.GetChildren()[i].aodr();
                for (int k = 0; k < 3; k++)
                {
                    ArgbColor3 color = spec.GetChildren()[i].aodq();
                    array[i][k + 1] = GetComponent(color, k);
                }
            }
        }

        // The arguments mean one input column (position) and three output columns (red, green,
        // blue).
        return Create(array, num, 1, 3);
    }

    private static SampledFunction Create(float[][] samples, int count, int inputCount, int outputCount)
    {
        int num4 = inputCount + outputCount;
        float[] array = new float[num4];
        float[] array2 = new float[num4];
        for (int num5 = 0; num5 < num4; num5++)
        {
            // Infinities seed the running min and max so that the first sample sets both; with
            // zero samples the bounds stay infinite.
            array[num5] = float.PositiveInfinity;
            array2[num5] = float.NegativeInfinity;
        }

        for (int j = 0; j < count; j++)
        {
            for (int k = 0; k < num4; k++)
            {
                bool flag2 = array[k] > samples[j][k];
                if (flag2)
                {
                    array[k] = samples[j][k];
                }

                bool flag3 = array2[k] < samples[j][k];
                if (flag3)
                {
                    array2[k] = samples[j][k];
                }
            }
        }

        // Bounds are stored as min,max pairs per column, so domain is {min, max} and range is
        // {rMin, rMax, gMin, gMax, bMin, bMax}.
        float[] array3 = new float[inputCount * 2];
        float[] array4 = new float[outputCount * 2];
        for (int num6 = 0; num6 < num4; num6++)
        {
            if (num6 < inputCount)
            {
                array3[num6 * 2] = array[num6];
                array3[num6 * 2 + 1] = array2[num6];
            }
            else
            {
                array4[(num6 - inputCount) * 2] = array[num6];
                array4[(num6 - inputCount) * 2 + 1] = array2[num6];
            }
        }

        // A one-element array carries the count into Resample and back out, because resampling may
        // replace it with 256.
        int[] array5 = new int[1];
        array5[0] = count;
        samples = Resample(samples, array3, array4, array5, inputCount, outputCount);
        count = array5[0];
        return new SampledFunction(inputCount, outputCount, count, samples, array3, array4);
    }

    private static float[][] Resample(float[][] samples, float[] domainBounds, float[] rangeBounds, int[] count, int inputCount, int outputCount)
    {
        // Only functions with a single input column are handled; any other count throws.
        bool flag = inputCount != 1;
        if (flag)
        {
            throw new NotImplementedException("Only support functions with one input variable.");
        }

        float[][] array = samples;
        float[] array2 = new float[inputCount];
        // Evenly spaced positions are returned unchanged; otherwise a new table of 256 evenly
        // stepped rows replaces them.
        bool flag2 = HasNonUniformSteps(samples, count[0], inputCount, array2);
        if (flag2)
        {
            // The step is the domain span divided by 256, and rows start at position 0. A 0..1
            // domain gives a step of 1/256, puts row 128 at 0.5 and puts the last row at 255/256.
            array2[0] = (domainBounds[1] - domainBounds[0]) / 256f;
            array = new float[256][];
            for (int num4 = 0; num4 < 256; num4++)
            {
                array[num4] = new float[inputCount + outputCount];
            }

            int num5 = -1;
            int num6 = 0;
            for (int k = 0; k < 256; k++)
            {
                array[k][0] = (float)k * array2[0];
                float num7 = samples[num6][0];
                // Until the first sample has been passed, num5 is -1 and the lower end of the
                // interpolation is position 0 with output 0.
                float num8 = (float)((num5 >= 0) ? samples[num5][0] : 0);
                for (int m = inputCount; m < outputCount + inputCount; m++)
                {
                    float num9 = samples[num6][m];
                    float num10 = (float)((num5 >= 0) ? samples[num5][m] : 0);
                    // If FloatComparer.aswf holds for the position difference, the current
                    // sample's output is copied; otherwise the output is interpolated by dividing
                    // by that difference and then clamped to the column's range bounds.
                    bool flag4 = !FloatComparer.aswf(num7 - num8);
                    if (flag4)
                    {
                        float num11 = num9 - num10;
                        float num12 = num7 - num8;
                        float num13 = array[k][0] - num8;
                        // For example, neighbours at positions 0.2 and 0.6 with outputs 0.4 and
                        // 0.8 give, at position 0.3, a slope of 1 times 0.1 plus 0.4, which is
                        // 0.5.
                        array[k][m] = (float)(num11 / num12 * num13) + num10;
                        bool flag5 = array[k][m] < rangeBounds[(m - inputCount) * 2];
                        if (flag5)
                        {
                            array[k][m] = rangeBounds[(m - inputCount) * 2];
                        }

                        bool flag6 = array[k][m] > rangeBounds[(m - inputCount) * 2 + 1];
                        if (flag6)
                        {
                            array[k][m] = rangeBounds[(m - inputCount) * 2 + 1];
                        }
                    }
                    else
                    {
                        array[k][m] = num9;
                    }
                }

                // The segment advances by at most one sample per row, once the row's position
                // reaches the current sample, and it never moves past the last sample.
                bool flag7 = num6 < samples.Length - 1 && array[k][0] >= samples[num6][0];
                if (flag7)
                {
                    num6++;
                    num5++;
                }
            }

            count[0] = 256;
        }

        return array;
    }

    /// <summary>
    /// Records in minSteps the smallest step between consecutive positions for each input, and
    /// returns true when any step fails FloatComparer.aswe against the smallest step seen before
    /// it. The first step only seeds the minimum.
    /// </summary>
    private static bool HasNonUniformSteps(float[][] samples, int count, int inputCount, float[] minSteps)
    {
        bool flag = false;
        for (int i = 0; i < inputCount; i++)
        {
            minSteps[i] = float.PositiveInfinity;
        }

        for (int i = 1; i < count; i++)
        {
            for (int j = 0; j < inputCount; j++)
            {
                float num4 = samples[i][j] - samples[i - 1][j];
                bool flag4 = !(FloatComparer.aswe(num4, minSteps[j]) || float.IsPositiveInfinity(minSteps[j]));
                if (flag4)
                {
                    flag = true;
                }

                bool flag6 = num4 < minSteps[j];
                if (flag6)
                {
                    minSteps[j] = num4;
                }
            }
        }

        return flag;
    }

    /// <summary>
    /// Maps index 0, 1 and 2 to red, green and blue and scales 0–255 to 0–1, so 51 gives 0.2; any
    /// other index throws ArgumentOutOfRangeException.
    /// </summary>
    private static float GetComponent(ArgbColor3 color, int index)
    {
        int num;
        switch (index)
        {
            case 0:
                num = color.Red2();
                break;
            case 1:
                num = color.Green2();
                break;
            case 2:
                num = color.Blue2();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return (float)((double)num / 255.0);
    }

    internal float[] GetDomainBounds()
    {
        return domain;
    }

    internal float[] GetRangeBounds()
    {
        return range;
    }

    internal int GetBitsPerSample()
    {
        return bitsPerSample;
    }

    internal int GetFunctionCount()
    {
        return sampleCount;
    }

    public int GetDomainCount()
    {
        return domainCount;
    }

    public int GetRangeCount()
    {
        return rangeCount;
    }

    private SampledFunction(int domainCount, int rangeCount, int sampleCount, float[][] samples, float[] domain, float[] range)
    {
        this.samples = samples;
        this.sampleCount = sampleCount;
        this.domainCount = domainCount;
        this.rangeCount = rangeCount;
        this.domain = domain;
        this.range = range;
    }

    private readonly int bitsPerSample = 8;
    private readonly float[] domain;
    private readonly float[] range;
    private static readonly float[] DefaultWeights = new float[] { 0f, 1f };
    private static readonly float[] DefaultValues = new float[] { 0f, 1f };
    private readonly float[][] samples;
    private readonly int sampleCount;
    private readonly int domainCount;
    private readonly int rangeCount;
}
