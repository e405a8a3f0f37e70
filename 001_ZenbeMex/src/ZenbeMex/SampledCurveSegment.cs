/*
 * Holds a non-empty float array and compares two segments by base equality plus element-wise
 * equality of their samples. The constructor checks the array through yFl.d and requires at least
 * one element through yFl.g before storing it. The array is kept by reference, and GetSamples
 * returns that same instance, so caller changes affect later comparisons.
 */
using System.Diagnostics;
namespace ZenbeMex
{
    internal sealed class SampledCurveSegment : CFp, System.IEquatable<SampledCurveSegment>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly float[] samples;
        public SampledCurveSegment(float[] samples)
            : base(BFl.SampledCurve)
        {
            yFl.d<float[]>(samples, YFP.O(-744945157));
            yFl.g(samples.Length != 0, YFP.O(-744945157), YFP.O(-744945194));
            this.samples = samples;
        }
        public float[] GetSamples()
        {
            return this.samples;
        }
        public override bool Equals(CFp other)
        {
            if (base.Equals(other))
            {
                SampledCurveSegment curve = other as SampledCurveSegment;
                if (curve != null)
                {
                    // For example, {1f, 2f} equals {1f, 2f}, but not {1f, 2f, 3f} or {2f, 1f}.
                    return System.MemoryExtensions.SequenceEqual<float>(System.MemoryExtensions.AsSpan<float>(this.GetSamples()), (System.ReadOnlySpan<float>)curve.GetSamples());
                }
            }
            return false;
        }
        public bool Equals(SampledCurveSegment other)
        {
            return this.Equals((CFp)other);
        }
    }
}
