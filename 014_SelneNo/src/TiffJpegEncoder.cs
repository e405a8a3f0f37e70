/*
 * Encodes TIFF pixel data as JPEG and passes each encoded result to the supplied processor. It
 * either fills one JPEG incrementally or produces one JPEG per tile or strip region. The
 * constructor picks the mode: an image larger than one tile, or taller than one strip, goes
 * through a TiffTileReader that collects rows and yields regions of tile size; otherwise a single
 * JpegImage is filled. WriteRows feeds pixels in, and Save encodes into a reused MemoryStream
 * before calling the processor. ReleaseManagedResources disposes the JPEG image, the tile reader
 * and the stream.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

using System;
using System.IO;

internal sealed class TiffJpegEncoder : DisposableObject
{
    private readonly IAdvancedBufferProcessor dataProcessor;
    /// <summary>
    /// Pixels still expected in single-image mode; the image is encoded only when this reaches
    /// exactly zero.
    /// </summary>
    private int remainingPixelCount;
    private readonly JpegImage jpegImage;
    private readonly TiffTileReader tiledImageDecoder;
    private readonly bool isTiled;
    private readonly int[] argbBuffer;
    private MemoryStream buffer;
    public TiffJpegEncoder(int width, int height, IAdvancedBufferProcessor dataProcessor, TiffOptions imageOptions, IPixelSource pixelSource, EqualityStub loadOptions)
    {
        // Separate planar configuration is rejected before any resource is created.
        if (imageOptions.PlanarConfiguration == TiffPlanarConfigs.Separate)
        {
            throw new NotSupportedException("Planar images are not supported for JPEG compression");
        }

        this.dataProcessor = dataProcessor;

        remainingPixelCount = width * height;

        isTiled = imageOptions.IsTiled;
        // Tiled images use the tile reader when wider or taller than one tile, and strip images
        // when taller than RowsPerStrip. For example, a 512-row image with 256-row strips uses the
        // reader, and the JPEG takes the reader's tile size.
        if (isTiled ? height > imageOptions.TileLength || width > imageOptions.TileWidth : height > imageOptions.RowsPerStrip)
        {
            tiledImageDecoder = new TiffTileReader(imageOptions, pixelSource, true);
            width = tiledImageDecoder.GetTileWidth();
            height = tiledImageDecoder.GetTileHeight();
            argbBuffer = new int[width * height];
        }
        else if (isTiled)
        {
            width = (int)(System.Math.Max(width, imageOptions.TileWidth));
            height = (int)(System.Math.Max(height, imageOptions.TileLength));
        }

        // 8-bit samples select baseline JPEG, and any other depth selects lossless. YCbCr
        // subsampling components are built only for YCbCr photometric data, and only the first
        // BitsPerSample entry is consulted.
        var options = new JpegChannelOptions
        {
            ColorType = BitMasks.Convert(imageOptions.Photometric),
            Quality = imageOptions.CompressedQuality,
            YCbCrChannelConfig =
                imageOptions.Photometric == TiffPhotometrics.Ycbcr
                    ? ComponentInfo.CreateComponents(imageOptions.YCbCrSubsampling)
                    : null,
            BitsPerChannel = (byte)imageOptions.BitsPerSample[0],
            CompressionType = imageOptions.BitsPerSample[0] == 8
                ? JpegCompressionMode.Baseline
                : JpegCompressionMode.Lossless
        };

        this.jpegImage = new JpegImage(options, width, height);
        this.jpegImage.PrepareForSaveArgb32Pixels(pixelSource.MemoryMgr.GetStream(0));
        this.jpegImage.UseMemoryMgr(loadOptions);
    }

    /// <summary>
    /// Without a tile reader, the rectangles fill one JPEG, which is encoded once their pixel
    /// counts sum to the total. For example, a 64×32 image written as two 64×16 rectangles leaves
    /// 2048 - 1024 - 1024 = 0, which triggers Save. If the areas never sum exactly to the total,
    /// Save is never triggered.
    /// </summary>
    public void WriteRows(int[] argb32PixelData, Rectangle rectangle)
    {
        if (tiledImageDecoder == null)
        {
            jpegImage.SaveArgb32Pixels(rectangle, argb32PixelData);

            remainingPixelCount -= rectangle.Width * rectangle.Height;

            if (remainingPixelCount == 0)
            {
                Save(jpegImage);
            }
        }
        else
        {
            ProcessTiledImage(argb32PixelData, rectangle);
        }
    }

    /// <summary>
    /// A rectangle equal to the reader's next queued region, or covering the JPEG's full area, is
    /// encoded directly. Any other rectangle is stored until the reader can yield complete regions.
    /// </summary>
    private void ProcessTiledImage(int[] argb32PixelData, Rectangle rectangle)
    {
        var jpegImage = this.jpegImage;
        var tiledImageDecoder = this.tiledImageDecoder;
        var isLastStrip = rectangle.Width * rectangle.Height == jpegImage.Width * jpegImage.Height;
        var nextIsLastTile = tiledImageDecoder != null && tiledImageDecoder.PeekRegion() == rectangle;

        if (nextIsLastTile || isLastStrip)
        {
            if (nextIsLastTile)
            {
                tiledImageDecoder.DequeueRegion();
                if (rectangle.Right == tiledImageDecoder.GetImageWidth())
                {
                    tiledImageDecoder.GetDecodedBounds().Offset(0, rectangle.Height);
                }
            }

            // The JPEG holds only this region, so the rectangle is moved to its origin before
            // saving.
            rectangle.Y = rectangle.X = 0;
            jpegImage.SaveArgb32Pixels(rectangle, argb32PixelData);
            Save(jpegImage);
        }
        else
        {
            // image tiles or multiple strips
            tiledImageDecoder.StoreInts(argb32PixelData, rectangle);

            // Each completed region is copied into argbBuffer, written over the whole JPEG and
            // saved. One incoming rectangle can therefore produce several encoded images or none.
            while (tiledImageDecoder.TryGetRegion(out var tileRectangle))
            {
                tiledImageDecoder.CreateReader(tileRectangle).CopyTo(argbBuffer);
                jpegImage.SaveArgb32Pixels(jpegImage.Bounds, argbBuffer);

                // For strip images, a final strip shorter than the JPEG height is cropped to its
                // own height, so the last strip is not encoded at full strip height.
                if (!isTiled && tileRectangle.Bottom == tiledImageDecoder.GetImageLength() && tileRectangle.Height < jpegImage.Height)
                {
                    tileRectangle.Y = 0;
                    jpegImage.Crop(tileRectangle);
                }

                Save(jpegImage);
            }
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (jpegImage != null)
        {
            if (!jpegImage.Disposed)
            {
                jpegImage.Dispose();
            }
        }
        if (tiledImageDecoder != null)
        {
            tiledImageDecoder.Dispose();
        }

        buffer?.Dispose();

        base.ReleaseManagedResources();
    }

    private void Save(JpegImage image)
    {
        var stream = GetBuffer(image.Size);
        image.Save(stream);

        // Stream processors receive the MemoryStream itself. Other processors get its underlying
        // array, which can be longer than the data, so the length is passed separately.
        switch (dataProcessor)
        {
            case IStreamBufferProcessor streamProcessor:
                streamProcessor.ProcessStream(stream);
                break;
            default:
                var argb32Buffer = stream.GetBuffer();
                dataProcessor.ProcessBuffer(argb32Buffer, (int)stream.Length);
                break;
        }

        dataProcessor.FinishRows(image.Height);
    }

    /// <summary>
    /// Reuses one stream for every Save by truncating it to zero length. The first allocation's
    /// capacity is width × height / 6, for example 10922 bytes for 256×256, and MemoryStream grows
    /// past that when needed.
    /// </summary>
    private MemoryStream GetBuffer(Size size)
    {
        if (buffer != null)
        {
            buffer.SetLength(0);
            return buffer;
        }

        var source = new MemoryStream(size.Width * size.Height / 6);
        var result = source;
        this.buffer = source;

        return result;
    }
}
