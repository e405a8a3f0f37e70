using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Encodes blocks of pixels to Jpeg.
/// </summary>
/// <seealso cref="ZenviNor.DisposableObject"/>
internal sealed class JpegTileEncoder : DisposableObject
{
    private readonly IPanelView rasterImage;
    private readonly int height;
    private readonly int width;
    private int totalPixelsRemain;
    private JpegImage jpegInstance;

    /// <summary>
    /// Initialize instance of the <see cref="JpegTileEncoder"/> class.
    /// </summary>
    /// <param name="width">Width of source image.</param>
    /// <param name="height">Height of source image.</param>
    /// <param name="image">Target view for the encoded data.</param>
    /// <param name="imageOptions">Tiff image options.</param>
    /// <param name="cacheNode">The memory strategy.</param>
    public JpegTileEncoder(int width, int height, IPanelView image, TiffImageOptions imageOptions, CacheNode cacheNode)
    {
        this.width = width;
        this.height = height;
        rasterImage = image;

        // Set total pixel count
        totalPixelsRemain = this.height * this.width;

        var jpegsettings = new NodeGroup();
        jpegsettings.SetColorMode(TiffJpegMapper.ToJpegColorMode(imageOptions.GetPhotometric()));
        jpegsettings.SetQuality(imageOptions.GetCompressionQuality());
        // Only YCbCr takes its subsampling factors from the TIFF tag, which must be present or
        // this throws.
        if (imageOptions.GetPhotometric() == TiffPhotometrics.Ycbcr)
        {
            var tmp = (TiffShortType)imageOptions.FindTag(TiffTags.YcbcrSubSampling);
            jpegsettings.SetChildren(SamplingHelper.ToFactors(tmp.Values));
        }

        // Uses the first channel's depth for all channels. At 8 bits the mode is baseline, at any
        // other depth lossless.
        jpegsettings.SetBitDepth((byte)imageOptions.GetBitsPerSample()[0]);
        jpegsettings.SetCompressionMode(jpegsettings.GetBitDepth() == 8
                ? JpegCompressionMode.Baseline
                : JpegCompressionMode.Lossless);
        jpegInstance = new JpegImage((JpegSettings)jpegsettings, width, height);
        jpegInstance.SetMemoryStrategy(cacheNode, false);
    }

    /// <summary>
    /// Processes next block of ARGB32 pixels.
    /// </summary>
    /// <param name="buffer">Buffer with encoded ARGB32 pixels</param>
    /// <param name="area">The rectangle, determing location and size of the block</param>
    public void WriteTile(int[] buffer, Rectangle area)
    {
        // Compress incoming data
        jpegInstance.Layout(area, buffer);

        // Reduce amount of total pixel count remaining by block size
        totalPixelsRemain -= area.Width * area.Height;

        // If this is last block
        if (totalPixelsRemain == 0)
        {
            // The whole JPEG is buffered in memory before it is handed to the target view.
            using (MemoryStream jpgImageStream = new MemoryStream())
            {
                jpegInstance.Save(jpgImageStream);
                byte[] jpegData = jpgImageStream.ToArray();
                rasterImage.SetRawData(jpegData, jpegData.Length);
                // Resized to the full image height once all tiles are written.
                rasterImage.Resize(height);
            }
        }
    }

    /// <summary>
    /// Releases managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Nulled after disposal so a second release does nothing.
        if (jpegInstance != null)
        {
            jpegInstance.Dispose();
            jpegInstance = null;
        }

        base.ReleaseManagedResources();
    }
}
