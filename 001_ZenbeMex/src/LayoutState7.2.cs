/// <summary>
/// Stores a sampled float table together with its input, sample and output counts and its domain
/// and range arrays; the private constructor keeps the passed arrays by reference, and the sample
/// size stays at 8 bits.
/// </summary>
internal sealed class LayoutState7 {
    private readonly float[][] table;
    private readonly int outputCount;
    private readonly int inputCount;
    private readonly int sampleCount;
    private readonly float[] domain;
    private readonly float[] range;
    private readonly int bitsPerSample = 8;
    private LayoutState7(int inputCount, int sampleCount, int outputCount, float[][] table, float[] domain, float[] range) {
        this.table = table;
        this.outputCount = outputCount;
        this.inputCount = inputCount;
        this.sampleCount = sampleCount;
        this.domain = domain;
        this.range = range;
    }
    private static readonly float[] DefaultDomain = new float[]{0f, 1f};
    private static readonly float[] DefaultRange = new float[]{0f, 1f};
}
