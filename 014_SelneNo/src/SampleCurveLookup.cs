using System;

/// <summary>
/// Exponential interpolation between a beginning and an ending color value, sampled in 64 steps.
/// </summary>
internal sealed class SampleCurveLookup : FloatBufferProcessor
{
    /// <summary>
    /// The exponent.
    /// </summary>
    private readonly float exponent;

    /// <summary>
    /// The beginning color value.
    /// </summary>
    private readonly float[] beginValues;

    /// <summary>
    /// The ending color value.
    /// </summary>
    private readonly float[] endValues;

    /// <summary>
    /// Initializes a new instance of the <see cref="SampleCurveLookup"/> class.
    /// </summary>
    /// <param name="domain">The domain.</param>
    /// <param name="range">The range.</param>
    /// <param name="exp">The exponent.</param>
    /// <param name="c0">The beginning color value.</param>
    /// <param name="c1">The ending color value.</param>
    public SampleCurveLookup(float[] domain, float[] range, float exp, float[] c0, float[] c1)
        : base(domain, range)
    {
        this.exponent = exp;
        this.beginValues = c0;
        this.endValues = c1;
    }

    /// <inheritdoc/>
    public override void Process(int index, float[] limits)
    {
        // The table is built once. Later calls return early once both buffers exist.
        if (tempBuffer != null && crbu != null)
        {
            return;
        }

        tempBuffer = new float[64];
        // The samples start one step above the lower limit and end at the upper limit. For
        // example, limits [0, 1] give 1/64 = 0.015625, 0.03125, … up to 1.0.
        float step = (limits[1] - limits[0]) / 64f;
        tempBuffer[0] = limits[0] + step;
        for (int i = 1; i < tempBuffer.Length; ++i)
        {
            tempBuffer[i] = tempBuffer[i - 1] + step;
        }

        var begin = this.beginValues;
        var end = this.endValues;

        var count = begin.Length;
        var size = 64 * count;
        var values = new float[size];

        for (int sample = 0; sample < 64; ++sample)
        {
            for (int component = 0; component < count; ++component)
            {
                // Values are stored sample-major at sample * count + component, and c1 needs at
                // least as many entries as c0. With exponent 1, c0 = 0 and c1 = 1, each value
                // equals its sample position. A negative sample with a non-integer exponent gives
                // NaN.
                values[(sample * count) + component] = begin[component] + (float)Math.Pow(tempBuffer[sample], exponent) * (end[component] - begin[component]);
            }
        }

        crbu = values;
    }
}
