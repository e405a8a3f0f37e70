/*
 * Decodes a JPEG frame one rectangular region at a time and passes the converted pixels on to
 * render options. SetBounds rewinds the input, decodes the region into the decoder's predictor
 * buffer, converts each buffer segment through a PixelExtractor, and then releases the buffer.
 * CreateExtractor picks a CMYK or YCCK transformer that needs two color-profile streams, a
 * registry converter, or a plain writer, depending on whether the color models differ.
 */
using System;
using ZenviNor;

internal sealed partial class RegionRenderer : IBoundsAware
{
    readonly JpegFrameDecoder decoder;
    readonly IRenderOptions2 renderOptions;
    readonly IImageSourceHolder sourceHolder;
    readonly RenderOptions6 targetOptions;
    readonly IArrayProvider<byte> arrayProvider;
    /// <summary>
    /// Set once in the constructor, this is true only when a target was given whose color model
    /// differs from the decoder's own.
    /// </summary>
    readonly bool needsConversion;
    object appearanceTag;

    public RegionRenderer(JpegFrameDecoder frameDecoder, IRenderOptions2 options, RenderOptions6 target, IImageSourceHolder holder, EntityAppearance appearance)
    {
        decoder = frameDecoder;
        renderOptions = options;
        sourceHolder = holder;
        // With no target, the decoder's own pen settings act as the target, so no color conversion
        // takes place.
        if (target == null)
        {
            targetOptions = decoder.GetPen();
            needsConversion = false;
        }
        else
        {
            targetOptions = target;
            needsConversion = !(decoder.GetPen().GetExportSettings().GetColorModel() == target.GetExportSettings().GetColorModel());
        }

        if (appearance != null)
            ApplyAppearance(appearance);
        // The array provider may hand out arrays larger than requested (ExactOrGreaterSize), so
        // users must not depend on array length.
        arrayProvider = ArrayFactory3<byte>.Create(ArraySizeMode.ExactOrGreaterSize);
    }

    public void SetBounds(Rectangle bounds)
    {
        // A region is estimated at 4 bytes per pixel; a nonzero limit is enforced before any
        // decoding. A limit of 0 or less disables the check.
        if (MemoryUtility.GetMemoryLimit() > 0 && (long)bounds.Width * bounds.Height * 4 > MemoryUtility.GetMemoryLimit())
            throw new OutOfMemoryException();
        // The input is rewound first so each region is decoded from the start of the stream.
        decoder.GetPalette().GetInput().Rewind();
        try
        {
            decoder.DecodeFrame(decoder.GetPalette().GetInput(), bounds);
            // The same rectangle is passed as region and frame, so the extractor's destination
            // offset comes out as zero.
            RenderRegion(decoder.GetPredictorBuffer(), decoder.GetBufferSize(), bounds, bounds);
        }
        finally
        {
            // The predictor buffer is released after each region, also when decoding fails, so it
            // is never reused between calls.
            decoder.DisposeBuffer();
        }
    }

    void ApplyAppearance(EntityAppearance textureFormatPacking) => appearanceTag = textureFormatPacking.GetTag();

    /// <summary>
    /// Each buffer segment becomes its own destination rectangle, offset by the region origin.
    /// Segment width is in bytes, so a 300-byte-wide segment at 3 bytes per pixel covers 100
    /// pixels.
    /// </summary>
    void RenderRegion(PixelBuffer8<byte> buffer, int bytesPerPixel, Rectangle region, Rectangle frame)
    {
        PixelExtractor extractor = CreateExtractor(region, frame);
        foreach (BufferSegment3<byte> segment in buffer.GetSegments(true))
        {
            Rectangle dstSurface = new Rectangle(region.Left + segment.Bounds.Left, region.Top + segment.Bounds.Top, segment.Bounds.Width / bytesPerPixel, segment.Bounds.Height);
            byte[] pixels = extractor.ExtractRegion(segment.Data, new Rectangle(Point.Empty, dstSurface.Size));
            // The pixels are handed on with the rectangle's top-left and its right-bottom corner.
            renderOptions.SetBounds(dstSurface, pixels, dstSurface.Location, new Point(dstSurface.Right, dstSurface.Bottom));
        }
    }

    PixelExtractor CreateExtractor(Rectangle region, Rectangle frame)
    {
        Rectangle destination = region;
        // The destination is expressed relative to the frame origin.
        destination.Offset(-frame.X, -frame.Y);
        ColorValue sourceColor = decoder.GetPen().GetExportSettings();
        ColorValue targetColor = targetOptions.GetExportSettings();
        int num;
        // Every component is forced to 8 bits while the model and name are kept, because decoded
        // samples are handled as bytes.
        int[] array = new int[sourceColor.GetComponentCount()];
        for (num = 0; num < array.Length; ++num)
            array[num] = 8;
        sourceColor = new ColorValue(array, sourceColor.GetColorModel(), sourceColor.GetName(), false);
        if (needsConversion)
        {
            if (sourceColor.GetColorModel() == ColorType3.Cmyk)
            {
                // Each profile stream comes from the holder unless it is null or sources are
                // disabled, in which case an embedded default is used.
                StreamContainer streamContainer = new StreamContainer((sourceHolder.GetFallbackSource() == null || sourceHolder.IsSourceDisabled()) ? EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream : sourceHolder.GetFallbackSource().Stream),
                             streamContainer2 = new StreamContainer((sourceHolder.GetSecondarySource() == null || sourceHolder.IsSourceDisabled()) ? EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream : sourceHolder.GetSecondarySource().Stream);
                try
                {
                    InvertedColorTransformer transformer = new InvertedColorTransformer();
                    transformer.Configure(frame.Width, frame.Height, frame.Width * sourceColor.GetComponentCount(), null, sourceColor, destination, null, targetColor, destination.Width * targetColor.GetComponentCount(), ColorConverter3.Normal, null, null, 0, appearanceTag);
                    transformer.Initialize(streamContainer, streamContainer2, true, true);
                    return new PixelExtractor(transformer, targetColor.GetComponentCount(), frame.Width, arrayProvider);
                }
                finally
                {
                    // Both containers go back to the cache once the transformer has been
                    // initialized, or if any step before that throws.
                    ImageCache cache = (ImageCache)ImageCache.GetInstance();
                    cache.ReleaseContainer(streamContainer);
                    cache.ReleaseContainer(streamContainer2);
                }
            }

            // This is reached only for models other than CMYK. YCCK uses RangeUtility with the
            // same configuration and stream rules.
            if (decoder.GetPen().GetExportSettings().GetColorModel() == ColorType3.Ycck)
            {
                StreamContainer streamContainer3 = new StreamContainer((sourceHolder.GetFallbackSource() == null || sourceHolder.IsSourceDisabled()) ? EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream : sourceHolder.GetFallbackSource().Stream),
                             streamContainer4 = new StreamContainer((sourceHolder.GetSecondarySource() == null || sourceHolder.IsSourceDisabled()) ? EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream : sourceHolder.GetSecondarySource().Stream);
                try
                {
                    RangeUtility transformer = new RangeUtility();
                    transformer.Configure(frame.Width, frame.Height, frame.Width * sourceColor.GetComponentCount(), null, sourceColor, destination, null, targetColor, destination.Width * targetColor.GetComponentCount(), ColorConverter3.Normal, null, null, 0, appearanceTag);
                    transformer.Initialize(streamContainer3, streamContainer4, true, true);
                    return new PixelExtractor(transformer, targetColor.GetComponentCount(), frame.Width, arrayProvider);
                }
                finally
                {
                    ImageCache cache2 = (ImageCache)ImageCache.GetInstance();
                    cache2.ReleaseContainer(streamContainer3);
                    cache2.ReleaseContainer(streamContainer4);
                }
            }

            // Any other model pair uses a registry converter, which also gets the target palette.
            return new PixelExtractor(ConverterRegistry.CreateConverter(frame.Width, frame.Height, sourceColor.GetComponentCount() * frame.Width, null, sourceColor, destination, targetOptions.GetColorPalette(), targetColor, destination.Width * targetColor.GetComponentCount(), ColorConverter3.Normal, null, null, 0, appearanceTag), targetColor.GetComponentCount(), frame.Width, arrayProvider);
        }

        // With no conversion needed, a PlainRasterWriter copies the samples at the same component
        // layout.
        PlainRasterWriter writer = new PlainRasterWriter();
        writer.Configure(frame.Width, frame.Height, frame.Width * sourceColor.GetComponentCount(), null, sourceColor, destination, null, targetColor, destination.Width * targetColor.GetComponentCount(), ColorConverter3.Normal, null, null, 0, appearanceTag);
        return new PixelExtractor(writer, targetColor.GetComponentCount(), frame.Width, arrayProvider);
    }
}
