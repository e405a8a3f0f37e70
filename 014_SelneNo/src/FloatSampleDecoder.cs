/*
 * Builds a one-input sampled lookup table. Process spaces sizes[0] input points evenly across the
 * domain and reads the matching 8-bit samples as outputs scaled to 0..1. It stores both in the
 * inherited inputValues and outputValues, so the work is done once.
 */
using SelneNo;

internal sealed class FloatSampleDecoder : PixelFilter
{
    #region Fields
    private readonly ChannelLayout channelLayout;

    private readonly int bitsPerSample;

    private readonly byte[] samples;

    private readonly float[] encode;

    private readonly float[] decode;

    private readonly int[] sizes;

    #endregion
    #region Constructor
    public FloatSampleDecoder(float[] domain, float[] range, byte[] samples, int bitsPerSample, int[] sizes, int layout, float[] encode, float[] decode) : base(domain, range)
    {
        this.samples = samples;
        this.bitsPerSample = bitsPerSample;
        this.sizes = sizes;
        this.channelLayout = (ChannelLayout)layout;
        this.encode = encode;
        this.decode = decode;

    }
    #endregion
    #region Overrides

    public override void Process(int index, float[] domain)
    {
        // Both arrays must be set to skip; if only one is set, both are rebuilt.
        if (this.inputValues != default(float[]) && this.outputValues != default(float[]))
            return;

        int[] sizes = this.sizes;
        float[] inputs = new float[sizes[0]];
        float[] outputs;
        // The step is (domain[1] − domain[0]) / (sizes[0] − 1); for example, domain [0, 1] with 5
        // samples gives inputs 0, 0.25, 0.5, 0.75 and 1. With sizes[0] of 1 the loop never runs,
        // and only domain[0] is used.
        float step = (domain[1] - domain[0]) / (sizes[0] - 1);
        inputs[0] = domain[0];
        for (int i = 1; i < inputs.Length; i++)
            inputs[i] = inputs[i - 1] + step;

        int bitsPerSample = this.bitsPerSample;
        if (bitsPerSample == 8)
        {
            outputs = this.ReadSamples();
        }
        else
        {
            // Only 8 bits per sample are handled; any other depth throws.
            throw new global::System.Exception(bitsPerSample + "bits per sample are not supported.");
        }

        this.inputValues = inputs;
        this.outputValues = outputs;
    }
    #endregion

    #region Methods
    private float[] ReadSamples()
    {
        int sampleIndex = 0, outputIndex = 0;
        // One output per min/max pair in the range array; for example, 6 range values give 3
        // outputs per sample.
        int outputCount = this.rangeValues.Length / 2;
        int[] sizes = this.sizes;
        float[] result = new float[sizes[0] * outputCount];
        // maxValue is 255 for 8 bits, so a sample of 255 maps to 1.0 and 128 to about 0.502.
        float maxValue = (float)System.Math.Pow(2, this.bitsPerSample) - 1;
        for (sampleIndex = 0; sampleIndex < sizes[0]; sampleIndex++)
            for (outputIndex = 0; outputIndex < outputCount; outputIndex++)
                result[sampleIndex * outputCount + outputIndex] = this.samples[sampleIndex * outputCount + outputIndex] / maxValue;

        return result;

    }
    #endregion


}
