/*
 * Maps float inputs through an interpolated grid. Inputs are rescaled from their bounds to the
 * input ranges, clamped to each dimension's grid index range and evaluated by InterpolatedGrid.
 * The results are then rescaled from the grid's integer span onto the output ranges. Each
 * rescaling step is skipped when its range array is null.
 */
using System;

internal sealed class FloatRemapper : BoundedTransform2
{
    private readonly int[] cycleSizes;


    private readonly int scaleExponent;


    private readonly xff gridSettings;


    private float[] inputRanges;


    private float[] outputRanges;


    protected override SpanView<float> ApplyCore(SpanView<float> input)
    {
        RemapInputs(input);
        ClampInputs(input);

        InterpolatedGrid ellipticalReverse = new InterpolatedGrid(gridSettings, input);
        SpanView<float> result = ellipticalReverse.Evaluate();

        ScaleOutputs(result);
        return result;
    }

    void RemapInputs(SpanView<float> input)
    {
        if (inputRanges == null)
            return;

        // Ranges are flat pairs: entry 2*i is the low end and entry 2*i+1 is the high end for
        // dimension i.
        for (int i = 0; i < input.Length(); i++)
            input[i] = InterpolatedGrid.LinearInterpolate(input[i], GetInputBounds()[2 * i], GetInputBounds()[2 * i + 1], inputRanges[2 * i], inputRanges[2 * i + 1]);
    }

    void ClampInputs(SpanView<float> input)
    {
        // Clamps to 0 through cycleSizes[i] - 1, so with a cycle size of 4 an input of 5.3 becomes
        // 3.
        for (int i = 0; i < input.Length(); i++)
            input[i] = Clamp(input[i], 0.0F, cycleSizes[i] - 1);
    }

    void ScaleOutputs(SpanView<float> input)
    {
        if (outputRanges == null)
            return;

        // Grid outputs span 0 to 2^scaleExponent - 1. For example, an exponent of 8 gives 255,
        // which is mapped onto the output range.
        float power = Convert.ToSingle(Math.Pow(2, scaleExponent) - 1);

        // transform to the desired scale
        for (int i = 0; i < input.Length(); i++)
            input[i] = InterpolatedGrid.LinearInterpolate(input[i], 0, power, outputRanges[2 * i], outputRanges[2 * i + 1]);
    }
}
