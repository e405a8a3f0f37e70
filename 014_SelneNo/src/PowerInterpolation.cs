/// <summary>
/// Samples a power curve between per-channel start and end values. The 64 samples are built on
/// first use and cached in the base class's sample and value arrays.
/// </summary>
internal sealed class PowerInterpolation : PixelFilter
{
    private readonly float exponent;

    private readonly float[] startValues;

    private readonly float[] endValues;

    public PowerInterpolation(float[] domain, float[] range, float exponent, float[] startValues, float[] endValues)
        : base(domain, range)
    {
        this.exponent = exponent;
        this.startValues = startValues;
        this.endValues = endValues;
    }

    public override void Process(int index, float[] domain)
    {
        float[] samples = bgis;
        float[] values = bgit;
        // Once both cached arrays exist, later calls return at once. This also applies if the
        // domain passed in differs.
        if (samples != null && values != null)
        {
            return;
        }
        samples = new float[64];
        float step = (domain[1] - domain[0]) / 64f;
        // Samples begin one step after domain[0] and end at domain[1]. For domain 0..1, they run
        // from 1/64 to 1.
        samples[0] = domain[0] + step;
        for (int i = 1; i < samples.Length; i++)
        {
            samples[i] = samples[i - 1] + step;
        }
        float[] start = startValues;
        float[] end = endValues;
        int channels = start.Length;
        values = new float[64 * channels];
        for (int j = 0; j < 64; j++)
        {
            for (int k = 0; k < channels; k++)
            {
                // Values are stored sample by sample, with each sample's channels next to each
                // other. With exponent 2, start 0, end 10 and sample 0.5, the value is 0 + 0.25 ×
                // 10 = 2.5.
                values[j * channels + k] = start[k] + (float)System.Math.Pow(samples[j], exponent) * (end[k] - start[k]);
            }
        }
        bgis = samples;
        bgit = values;
    }
}
