/*
 * Transforms a slice of per-component values in four stages. The stages are an optional remap from
 * input ranges, bounding each component by its level count, a computation by bfx from settings,
 * and an optional remap to output ranges. The first two stages overwrite the caller's slice in
 * place.
 */
using System;

internal sealed class TransformFilter : sug
{
    private readonly int[] levels;
    private readonly int precisionBits;
    private readonly ifa settings;
    private float[] inputRanges;
    private float[] outputRanges;

    protected override ArraySlice<float> Apply(ArraySlice<float> values)
    {
        MapFromInputRange(values);
        ClampToLevels(values);

        bfx computed = new bfx(settings, values);
        ArraySlice<float> rounded = computed.aiin();

        MapToOutputRange(rounded);
        return rounded;
    }

    private void MapFromInputRange(ArraySlice<float> values)
    {
        if (inputRanges == null)
            return;

        // Range arrays hold one (low, high) pair per component at positions 2i and 2i+1; a null
        // array skips the stage.
        for (int i = 0; i < values.GetLength(); i++)
            values[i] = bfx.aiin(values[i], ebrr()[2*i], ebrr()[2*i + 1], inputRanges[2*i], inputRanges[2*i + 1]);
    }

    private void ClampToLevels(ArraySlice<float> values)
    {
        // Each value is passed to ebrt with the bounds 0 and levels[i] - 1, so 256 levels give
        // bounds 0 and 255.
        for (int i = 0; i < values.GetLength(); i++)
            values[i] = ebrt(values[i], 0f, levels[i] - 1);
    }

    private void MapToOutputRange(ArraySlice<float> values)
    {
        if (outputRanges == null)
            return;

        // div is 2^precisionBits - 1. For 8 bits, values in [0, 255] map onto the output pair.
        float div = Convert.ToSingle(Math.Pow(2, precisionBits) - 1);
        for (int i = 0; i < values.GetLength(); i++)
            values[i] = bfx.aiin(values[i], 0f, div, outputRanges[2*i], outputRanges[2*i + 1]);
    }
}
