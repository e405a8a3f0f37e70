/*
 * Holds sample values as floats. Integer samples are scaled into 0–1 by dividing by their type's
 * maximum: ushort 32768 gives about 0.50001, and byte 128 gives about 0.502.
 */
using System;
using System.Diagnostics;

internal readonly partial struct NormalizedSamples : IEquatable<NormalizedSamples>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float[] values;
    public NormalizedSamples(float[] samples)
    {
        // The float constructor keeps the caller's array rather than a copy, so later changes to
        // that array show through GetValues.
        values = samples ?? throw new ArgumentNullException(
            StringTable2.Lookup(-2077863832));
    }
    public NormalizedSamples(ushort[] samples)
    {
        ArgumentChecks2.NotNull(samples, StringTable2.Lookup(-2076876636));
        values = new float[samples.Length];
        for (int i = 0; i < samples.Length; i++)
        {
            GetValues()[i] = samples[i] / 65535f;
        }
    }
    public NormalizedSamples(byte[] samples)
    {
        ArgumentChecks2.NotNull(samples, StringTable2.Lookup(-2076876636));
        values = new float[samples.Length];
        for (int i = 0; i < samples.Length; i++)
        {
            GetValues()[i] = samples[i] / 255f;
        }
    }
    public float[] GetValues()
    {
        return values;
    }
}
