/*
 * Converts pixels between color spaces through an ICC profile transform pipeline, with a cache for
 * repeated colors. EncodeStreams passes the given profiles and embedded ones to LoadWithFallback,
 * stores the pipeline as codec, and calls InitializeConversion, which records channel counts and
 * creates the cache. ConvertPixel needs both steps done. Each uncached pixel is scaled to 0..1,
 * transformed, then scaled back to bytes.
 */
using SelneNo;

internal partial class PixelConverterBase : PixelConverter2
{
    public PixelConverterBase()
        : base()
    {
    }

    public virtual void EncodeStreams(StreamContainer inputContainer, StreamContainer outputContainer, bool inputFlag, bool outputFlag)
    {
        EncodeStreams(inputContainer.Stream, outputContainer.Stream, inputFlag, outputFlag);
        // Repeats the call made at the end of the stream overload; once isInitialized is set it
        // returns at once.
        InitializeConversion();
    }

    public void InitializeConversion()
    {
        if (isInitialized || targetFormat == null || outputFormat == null)
        {
            return;
        }
        isBgr = outputFormat.PixelFormat == PixelFormat.Bgr;
        int inputChannels = targetFormat.ChannelsCount;
        int outputChannels = outputFormat.ChannelsCount;
        sourceChannels = inputChannels;
        targetChannels = outputChannels;
        // The cache is sized by the source stride, or 1000 when the stride is below 2.
        int capacity = sourceStride < 2 ? 1000 : sourceStride;
        cache = new PixelCache(capacity, outputChannels);
        isInitialized = true;
    }

    public void EncodeStreams(System.IO.Stream inputStream, System.IO.Stream outputStream, bool inputFlag, bool outputFlag)
    {
        var pipeline = new ColorTransformPipeline(true, inputFlag, outputFlag);
        var inputProfile = new IccProfile(inputStream);
        pipeline.LoadWithFallback(inputProfile, new IccProfile(EmbeddedResources3.OpenInputProfileSource().Stream));
        var outputProfile = new IccProfile(outputStream);
        pipeline.LoadWithFallback(outputProfile, new IccProfile(EmbeddedResources3.OpenOutputProfileSource().Stream));
        codec = pipeline;
        InitializeConversion();
    }

    protected virtual unsafe void WriteOutputPixel(float[] values, byte* output)
    {
        for (int i = 0; i < targetChannels; i++)
        {
            output[i] = ToByte(values[i] * 255);
        }
    }

    protected unsafe void ConvertPixel(byte* input, byte* output, PixelCache pixelCache)
    {
        if (pixelCache == null)
        {
            ConvertPixelUncached(input, output);
            return;
        }
        // The key packs 3 bytes, or 4 when sourceChannels exceeds 3, low byte first: bytes 10, 20,
        // 30 give 0x1E140A.
        int key = *input | (input[1] << 8) | (input[2] << 16) | (sourceChannels > 3 ? (input[3] << 24) : 0);
        int slot = pixelCache.Hash(key);
        if (pixelCache.TryGet(key, slot, output))
        {
            return;
        }
        ConvertPixelUncached(input, output);
        pixelCache.Store(key, slot, output);
    }

    private unsafe void ConvertPixelUncached(byte* input, byte* output)
    {
        var inputValues = new float[sourceChannels];
        var outputValues = new float[targetChannels];
        ReadInputPixel(inputValues, input);
        const float scale = 1 / 255f;
        for (var i = 0; i < sourceChannels; i++)
        {
            inputValues[i] *= scale;
        }
        codec.Transform(inputValues, outputValues);
        WriteOutputPixel(outputValues, output);
    }

    internal static byte ToByte(float value)
    {
        // Clamps to 0..255 and truncates, so 127.9 becomes 127 and 300 becomes 255.
        return (byte) (value <= 0 ? 0 : value >= 255 ? 255 : value);
    }
}
