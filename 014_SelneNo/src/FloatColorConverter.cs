internal partial class FloatColorConverter : PixelRowConverter3
{
    /// <summary>
    /// These three-element buffers are allocated once and reused by every ConvertToBytes call.
    /// </summary>
    public FloatColorConverter()
    {
        outputValues = new float[3];
        outputBytes = new byte[3];
    }

    /// <summary>
    /// Builds a pipeline with embedded fallback profiles for input and output and stores it in
    /// colorTransform. ConvertToBytes and ApplyTransform use colorTransform, so call this first.
    /// </summary>
    internal void SetStreams(SelneNo.StreamContainer sinputProfile, SelneNo.StreamContainer soutputProfile, bool bvisualAspect, bool bpreserveblackonly)
    {
        ColorTransformPipeline transformer = new ColorTransformPipeline(true, bvisualAspect, bpreserveblackonly);
        IccProfile tinput = new IccProfile(sinputProfile.Stream);
        transformer.AddProfilesWithFallback(tinput, new IccProfile(EmbeddedResources.CreatePrimaryResourceSource().Stream));
        IccProfile tout = new IccProfile(soutputProfile.Stream);
        transformer.AddProfilesWithFallback(tout, new IccProfile(EmbeddedResources.CreateSecondaryResourceSource().Stream));
        colorTransform = transformer;
    }

    /// <summary>
    /// Returns the shared outputBytes array, so the next call overwrites the previous result. Only
    /// the first three outputs are used, each scaled by 255 and truncated, so 0.5 gives 127.
    /// </summary>
    public byte[] ConvertToBytes(float[] inputPixelValues)
    {
        float[] outputPixelValues = this.outputValues;
        this.colorTransform.Transform(inputPixelValues, outputPixelValues);
        this.outputBytes[0] = (byte)(outputPixelValues[0] * 255f);
        this.outputBytes[1] = (byte)(outputPixelValues[1] * 255f);
        this.outputBytes[2] = (byte)(outputPixelValues[2] * 255f);
        return this.outputBytes;
    }

    internal void ApplyTransform(float[] inputPixelValue, float[] outputPixelValue)
    {
        this.colorTransform.Transform(inputPixelValue, outputPixelValue);
    }

    protected override void ConvertUnchanged(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
    {
    }
}
