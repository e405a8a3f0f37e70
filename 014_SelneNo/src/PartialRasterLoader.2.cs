using System;
using SelneNo;

internal sealed class PartialRasterLoader : ImageLoaderBase3<PaletteImageLoader>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PartialRasterLoader"/> class.
    /// </summary>
    /// <param name="source">The source loader.</param>
    /// <param name="partialLoader">The partial raw data loader.</param>
    /// <param name="rawDataSettings">The raw data settings.</param>
    /// <param name="imageSource">The image source.</param>
    /// <param name="imageOptions">The load options.</param>
    public PartialRasterLoader(PaletteImageLoader source, IPartialRawDataLoader partialLoader, RawDataSettings rawDataSettings,
                        IImageSource imageSource, LoadOptions imageOptions)
        : base(source, partialLoader, rawDataSettings,
        imageSource, imageOptions)
    {
        // This loader passes on only colour data, with no alpha or metadata.
        ProcessAlpha = false;
        ProcessMetadata = false;
    }

    /// <summary>
    /// Reads the specified region of the image.
    /// </summary>
    /// <param name="dataRectangle">The data rectangle.</param>
    public override void ReadPartialRegion(Rectangle dataRectangle)
    {
        // The check allows 4 bytes per pixel and applies only when the limit is positive. For
        // example, a 1000 by 1000 region needs 4,000,000 bytes.
        if (ArrayCopier.GetMaxAllocationSize() > 0 && (long)dataRectangle.Width * dataRectangle.Height * 4 > ArrayCopier.GetMaxAllocationSize())
        {
            throw new OutOfMemoryException();
        }

        Source.GetDataContainer().asoe().cqhb();

        try
        {
            Source.Load(Source.GetDataContainer().asoe(), dataRectangle);
            DecodeRegion(Source.GetPixelData(), Source.GetHeight(), dataRectangle, dataRectangle);
        }
        finally
        {
            // The decoded buffer is released as soon as its regions have been passed on, or if
            // loading fails.
            Source.GetPixelData()?.Dispose();
        }
    }

    /// <summary>
    /// Passes the loaded pixel data to the partial loader region by region.
    /// </summary>
    /// <param name="pixelsPointer">The loaded pixel data.</param>
    /// <param name="pixelSize">The divisor applied to the region sizes.</param>
    /// <param name="decodingRectangle">The decoding rectangle.</param>
    /// <param name="processingRectangle">The processing rectangle.</param>
    private void DecodeRegion(RasterBuffer2<byte> pixelsPointer, int pixelSize,
        Rectangle decodingRectangle, Rectangle processingRectangle)
    {
        int pixelsCount, actualPiece;
        int heightRow = processingRectangle.Y;
        Rectangle rangeSource;

        TileBuffer tileBuffer = CreateTileBuffer(decodingRectangle, processingRectangle);

        foreach (BufferRegion<byte> pixelsData in pixelsPointer.GetRegion(true))
        {
            Rectangle bounds = pixelsData.Bounds;
            pixelsCount = bounds.Height;
            // When a region has no bounds, its rows are worked out from its byte length. For
            // example, 1200 bytes with a divisor of 3 and an image width of 100 give 4 rows and a
            // width of 300.
            if (bounds.IsEmpty)
            {
                actualPiece = (int)pixelsData.Length;
                pixelsCount = actualPiece / pixelSize / Source.GetImageSize().Width;

                bounds = new Rectangle(0, heightRow, actualPiece / pixelsCount, pixelsCount);
            }

            // This keeps track of the next row, so later regions without bounds stack below
            // earlier ones.
            heightRow += pixelsCount;

            rangeSource = new Rectangle(decodingRectangle.Left + bounds.Left, decodingRectangle.Top + bounds.Top,
                bounds.Width / pixelSize, bounds.Height);

            byte[] dataProcessing = tileBuffer.GetBytes(pixelsData.Data, rangeSource);

            PartialLoader.Process(rangeSource, dataProcessing, rangeSource.Location, new Point(rangeSource.Right, rangeSource.Bottom));
        }
    }

    private TileBuffer CreateTileBuffer(Rectangle decodingRectangle, Rectangle processingRectangle)
    {
        PaletteImageLoader source = Source;
        PixelDataFormat pixelDataFormatSource = source.GetRawDataSettings().PixelDataFormat;

        PixelDataFormat pixelDataFormatTarget = RawSettings.PixelDataFormat;
        int[] channelsFormat = new int[pixelDataFormatSource.ChannelsCount];
        // Every channel is given the source bits per pixel in place of its own depth.
        for (int i = 0; i < channelsFormat.Length; i++)
        {
            channelsFormat[i] = source.GetBitsPerPixel();
        }
        pixelDataFormatSource = new PixelDataFormat(channelsFormat, pixelDataFormatSource.PixelFormat, pixelDataFormatSource.Caption, false);

        return CreateScanlineReader(pixelDataFormatSource, pixelDataFormatTarget, decodingRectangle, processingRectangle, processingRectangle.Width);
    }
}
