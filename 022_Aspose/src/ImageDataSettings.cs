/// <summary>
/// Contains the encoded image data and the settings needed to decode it.
/// </summary>
internal sealed class ImageDataSettings
{
    /// <summary>
    /// The data buffer.
    /// </summary>
    private byte[] data;

    /// <summary>
    /// The cached decoded samples.
    /// </summary>
    private int[] decodedSamples;

    /// <summary>
    /// The height of the image.
    /// </summary>
    private int height;

    /// <summary>
    /// The width of the image.
    /// </summary>
    private int width;

    /// <summary>
    /// The filters applied to the data.
    /// </summary>
    private string[] filters;

    /// <summary>
    /// The filter parameters.
    /// </summary>
    private TextBase filterParameters;

    /// <summary>
    /// The bits per component.
    /// </summary>
    private int bitsPerComponent;

    /// <summary>
    /// The color space.
    /// </summary>
    private ColorSpaceHandler colorSpace;

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
        // Changing the data, width or height clears the cached samples so that they are decoded
        // again.
        this.InvalidateSamples();
    }

    public string[] GetFilters()
    {
        return this.filters;
    }

    public void SetFilters(string[] value)
    {
        // Changing the filters, filter parameters, bits per component or colour space also
        // clears the cache, so the samples are decoded again.
        this.filters = value;
        this.InvalidateSamples();
    }

    public TextBase GetFilterParameters()
    {
        return this.filterParameters;
    }

    public void SetFilterParameters(TextBase value)
    {
        this.filterParameters = value;
        this.InvalidateSamples();
    }

    /// <summary>
    /// Gets the decoded samples, decoding them on first use.
    /// </summary>
    public int[] ComputeOffsets()
    {
        if (this.decodedSamples == null)
        {
            // Decoding runs once and is then cached until a decoding setting changes.
            this.decodedSamples = SampleDecoder.DecodeImage(
                this.GetDataBytes(),
                this.GetWidth(),
                this.GetHeight(),
                this.GetBitsPerComponent(),
                this.GetColorSpace());
        }

        return this.decodedSamples;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
        this.InvalidateSamples();
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
        this.InvalidateSamples();
    }

    public int GetBitsPerComponent()
    {
        return this.bitsPerComponent;
    }

    public void SetBitsPerComponent(int value)
    {
        this.bitsPerComponent = value;
        this.InvalidateSamples();
    }

    public ColorSpaceHandler GetColorSpace()
    {
        return this.colorSpace;
    }

    public void SetColorSpace(ColorSpaceHandler value)
    {
        this.colorSpace = value;
        this.InvalidateSamples();
    }

    /// <summary>
    /// Gets the data with the filters applied.
    /// </summary>
    public byte[] GetDataBytes()
    {
        // The filters run again on every call; the result is not cached here.
        return FilterChain.ApplyFilters(this.data, this.GetFilters(), this.GetFilterParameters());
    }

    /// <summary>
    /// Clears the cached decoded samples.
    /// </summary>
    private void InvalidateSamples()
    {
        this.decodedSamples = null;
    }
}
