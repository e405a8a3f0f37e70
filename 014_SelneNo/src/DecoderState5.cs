internal partial class DecoderState5 : PixelRowConverter3
{
    /// <summary>
    /// The stream overload already calls UpdateState, so this second call returns at once, either
    /// because isInitialized is set or because a format is still missing.
    /// </summary>
    public virtual void InitializeStreams(SelneNo.StreamContainer sinputProfile, SelneNo.StreamContainer soutputProfile, bool bvisualAspect, bool bpreserveblackonly)
    {
        InitializeStreams(sinputProfile.Stream, soutputProfile.Stream, bvisualAspect, bpreserveblackonly);
        UpdateState();
    }

    /// <summary>
    /// Returns without change while either format is null, and does nothing once a run has set
    /// isInitialized.
    /// </summary>
    public void UpdateState()
    {
        if (isInitialized || TargetFormat == null || SourceFormat == null)
        {
            return;
        }

        isBgrOutput = (SourceFormat.PixelFormat == SelneNo.PixelFormat.Bgr);
        int totalByteCount = TargetFormat.ChannelsCount;
        int destByteCount = SourceFormat.ChannelsCount;
        // sourceChannels takes TargetFormat's count and sizes the input floats and the cache key.
        // targetChannels takes SourceFormat's count and sizes the output floats, the bytes written
        // and each cache entry.
        sourceChannels = totalByteCount;
        targetChannels = destByteCount;

        // A stride of 0 or 1 falls back to 1000 cache slots.
        int cachSize = TargetStride < 2 ? 1000 : TargetStride;
        pixelCache = new HashCache(cachSize, destByteCount);
        isInitialized = true;
    }

    public void InitializeStreams(System.IO.Stream sinputProfile, System.IO.Stream soutputProfile, bool bvisualAspect, bool bpreserveblackonly)
    {
        // Each profile is paired with an embedded fallback, the primary one for input and the
        // secondary one for output.
        ColorTransformPipeline transformer = new ColorTransformPipeline(true, bvisualAspect, bpreserveblackonly);
        IccProfile tinput = new IccProfile(sinputProfile);
        transformer.AddProfilesWithFallback(tinput, new IccProfile(EmbeddedResources.CreatePrimaryResourceSource().Stream));
        IccProfile tout = new IccProfile(soutputProfile);
        transformer.AddProfilesWithFallback(tout, new IccProfile(EmbeddedResources.CreateSecondaryResourceSource().Stream));
        colorTransform = transformer;

        UpdateState();
    }

    protected virtual unsafe void WriteColorBytes(float[] data, byte* srcDataPtr)
    {
        for (int i = 0; i < targetChannels; i++)
        {
            srcDataPtr[i] = ClampToByte(data[i] * 255f);
        }
    }

    protected unsafe void ConvertWithCache(byte* srcDataPtr, byte* destDataPtr, HashCache cache)
    {
        if (cache == null)
        {
            ConvertPixel(srcDataPtr, destDataPtr);
            return;
        }

        // Receive current pixel
        int pixel = *srcDataPtr | *(srcDataPtr + 1) << 8 | *(srcDataPtr + 2) << 16 | (sourceChannels > 3 ? *(srcDataPtr + 3) << 24 : 0);
        // From the cache - Get pixel candidate
        int index = cache.Hash(pixel);
        // A hit skips the transform. A miss stores the converted bytes at the same index for later
        // pixels.
        if (cache.TryGet(pixel, index, destDataPtr))
        {
            return;
        }

        ConvertPixel(srcDataPtr, destDataPtr);
        // Update cache
        cache.Set(pixel, index, destDataPtr);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining | System.Runtime.CompilerServices.MethodImplOptions.AggressiveOptimization)]
    private unsafe void ConvertPixel(byte* srcDataPtr, byte* destDataPtr)
    {
        float[] inputPixelValue = new float[sourceChannels];
        float[] outputPixelValue = new float[targetChannels];
        // Tranform Bytes to float
        __nb3bc7ce911f3977877d80520(inputPixelValue, srcDataPtr);
        for (int i = 0; i < sourceChannels; i++)
        {
            // Normalize
            inputPixelValue[i] = inputPixelValue[i] * 0.003921569f;
        }

        // Transform it on ICC exchanger
        colorTransform.Transform(inputPixelValue, outputPixelValue);
        // Tranform float to bytes
        WriteColorBytes(outputPixelValue, destDataPtr);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    internal static byte ClampToByte(float bvalue)
    {
        // Clamps to 0..255 and then the cast truncates, so 254.9 gives 254, -3 gives 0 and 300
        // gives 255.
        float temp = (bvalue <= 0) ? 0 : (bvalue >= 255f ? 255f : bvalue);

        return (byte)temp;
    }
}
