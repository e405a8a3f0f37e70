/*
 * Decodes a stream into packed 32-bit RGB pixels for a requested rectangle. The constructor checks
 * the stream with CanLoad. If the stream is accepted, it sets up qbj with the source and an
 * embedded output profile. Read configures qbj for the area and splits its rows into up to 128
 * ranges run in parallel. For each range, the derived FillBuffer supplies source bytes, qbj
 * converts them to 24-bit RGB, and each pixel is packed into the caller's array. Dispose returns
 * both streams to the shared cache.
 */
using System;

using System.IO;

using SelneNo;

internal abstract partial class RasterImageLoader2 : IRegionReader, IDisposable
{
    protected readonly PixelDataFormat PixelFormat;
    
    private readonly StreamContainer sourceContainer;
    
    private readonly StreamContainer profileContainer;
    
    private readonly LoadOptions loadOptions;
    
    private bool isComplete;
    
    protected abstract PixelDataFormat GetPixelFormat();
    
    protected abstract byte[] FillBuffer(int[] destFillArray, int offset, int count, byte[] source);
    
    protected abstract bool CanLoad(Stream stream);
    
    protected RasterImageLoader2(Stream stream, LoadOptions options, Rectangle area, bool colorDictionary)
    {
        PixelFormat = PixelDataFormat.Rgb24Bpp;
        // CanLoad is abstract, so this calls into the derived class before that class's
        // constructor body has run. When it fails, qbj and both containers stay null and Dispose
        // does nothing.
        SetComplete(stream != null && CanLoad(stream));
        if (!IsComplete())
        {
            return;
        }

        qbj = new PixelConverterBase();
        sourceContainer = new StreamContainer(stream);
        Stream decompressed = EmbeddedResources3.OpenOutputProfileSource().Stream;
        profileContainer = new StreamContainer(decompressed);
        // Both flags passed to EncodeStreams are true only for a CMYK source format.
        bool mintText = GetPixelFormat() == PixelDataFormat.Cmyk;
        bool maryPoppins = GetPixelFormat() == PixelDataFormat.Cmyk;
        qbj.EncodeStreams(sourceContainer, profileContainer, mintText, maryPoppins);
        loadOptions = options;
        ConfigureConversion(area);
    }

    public bool IsComplete()
    {
        return isComplete;
    }

    private void SetComplete(bool value)
    {
        isComplete = value;
    }

    public void Read(int[] destFillArray, Rectangle area)
    {
        int width = area.Width;
        int fillHeight = area.Height;
        int chunkHeight = 128;
        if (width <= 0 || fillHeight <= 0)
        {
            return;
        }

        ConfigureConversion(area);
        qbj.InitializeConversion();
        int srcChannelCount = GetPixelFormat().ChannelsCount;
        int destChannelCount = PixelDataFormat.Rgb24Bpp.ChannelsCount;
        int rangeCount = Math.Min(chunkHeight, fillHeight);
        // Example: a height of 300 gives 128 ranges of 2 rows with remainder 44, so ranges 0 to 43
        // take 3 rows and range 50 starts at row 50*2 + 44 = 144. Heights under 128 give one row
        // per range.
        int rangeLength = fillHeight / rangeCount;
        int middleRangeDelta = fillHeight % rangeCount;
        int loopLength = rangeCount;
        ParallelRunner.ParallelForRange(0, loopLength, (rangeIndex) =>
        {
            // Each range allocates its own buffers, but all ranges call into the same qbj object.
            int currRangeLength = rangeLength + (rangeIndex < middleRangeDelta ? 1 : 0);
            int rangeFillOffset = (rangeIndex * rangeLength + Math.Min(rangeIndex, middleRangeDelta)) * width;
            int rangeSourceOffset = currRangeLength * width;
            byte[] source = new byte[rangeSourceOffset * srcChannelCount];
            byte[] destination = new byte[rangeSourceOffset * destChannelCount];
            Rectangle currentRange = new Rectangle(0, 0, width, currRangeLength);
            FillBuffer(destFillArray, rangeFillOffset, rangeSourceOffset, source);
            qbj.Convert(currentRange, source, 0, destination, 0);
            ConvertRgb24Row(destFillArray, rangeFillOffset, destination);
        });
    }

    public void ReadLong(long[] destFillArray, Rectangle area)
    {
        throw new NotSupportedException();
    }

    public void Dispose()
    {
        if (sourceContainer != null)
        {
            var cache = ImageStreamCache.GetInstance();
            cache.ReleaseContainer(sourceContainer);
            cache.ReleaseContainer(profileContainer);
        }
    }

    protected virtual void ConvertRgb24Row(int[] destFillArray, int offset, byte[] destination)
    {
        int inStride = PixelFormat.ChannelsCount;
        for (int inOffset = 0; inOffset < destination.Length; offset++, inOffset += inStride)
        {
            // Packs each 3-byte group as opaque ARGB with byte 0 in bits 16 to 23. For bytes 10,
            // 20, 30 the result is 0xFF0A141E.
            destFillArray[offset] = unchecked((int)0xff000000) |
                                    (destination[inOffset + 0] << 16) |
                                    (destination[inOffset + 1] << 8) |
                                    destination[inOffset + 2];
        }
    }

    private void ConfigureConversion(Rectangle area)
    {
        object destinationCustomOwnerData = null;
        ColorTransformContext destinationDither = default(ColorTransformContext);
        if (loadOptions != null)
        {
            destinationCustomOwnerData = loadOptions.dqvr;
            destinationDither = loadOptions.dqvs;
        }

        // Source and destination strides are the width times the channel count, so rows are
        // treated as unpadded. The loadOptions fields are passed through only when options were
        // given.
        qbj.Initialize(
            area.Width,
            area.Height,
            area.Width * GetPixelFormat().ChannelsCount,
            null,
            GetPixelFormat(),
            area,
            null,
            PixelFormat,
            area.Width * PixelFormat.ChannelsCount,
            DitheringMethods.PaletteIgnore,
            null,
            null,
            0,
            destinationCustomOwnerData,
            destinationDither);
    }
}
