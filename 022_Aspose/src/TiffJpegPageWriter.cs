/*
 * Collects ARGB pixel blocks for one TIFF page into an in-memory JPEG, then encodes it and hands
 * the bytes to the page flusher once every pixel has arrived. The constructor maps the TIFF
 * options to JPEG options. WritePixels must receive areas that together cover width times height
 * pixels, and disposing the writer releases the JPEG.
 */
using System.IO;
using Aspose.PSD;
using Aspose.PSD.ImageLoadOptions;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal sealed class TiffJpegPageWriter : DisposableObject
{
    private readonly IPageFlusher flusher;
    private readonly int height;
    private readonly int width;
    private int remainingPixels;
    private JpegImage jpegImage;

    public TiffJpegPageWriter(int width, int height, IPageFlusher flusher, TiffOptions tiffOptions, BlockKind loadOptions)
    {
        this.width = width;
        this.height = height;
        this.flusher = flusher;

        // Counts down as areas arrive; a 100x50 page starts at 5000.
        remainingPixels = this.height * this.width;

        ExtendedJpegOptions jpegOptions = new ExtendedJpegOptions();
        jpegOptions.ColorType = PhotometricMapper.ToJpegColorType(tiffOptions.Photometric);
        jpegOptions.Quality = tiffOptions.CompressedQuality;
        if (tiffOptions.Photometric == TiffPhotometrics.Ycbcr)
        {
            // With YCbCr photometrics, the subsampling tag values feed the JPEG color profile.
            ShortArrayTag array = (ShortArrayTag)(object)tiffOptions.GetTagByType(TiffTags.YcbcrSubSampling);
            jpegOptions.SetColorProfile(PaletteBuilder.BuildPalette(array.Values()));
        }

        jpegOptions.BitsPerChannel = (byte)tiffOptions.BitsPerSample[0];
        // 8 bits per channel selects mode 0, and any other depth selects mode 2.
        jpegOptions.CompressionType = (Aspose.PSD.FileFormats.Jpeg.JpegCompressionMode)((jpegOptions.BitsPerChannel == 8) ? 0 : 2);

        jpegImage = new JpegImage(jpegOptions, width, height);
        jpegImage.Initialize(loadOptions, false);
    }

    public void WritePixels(int[] pixels, Rectangle area)
    {
        jpegImage.SaveArgb32Pixels(area, pixels);
        remainingPixels -= area.Width * area.Height;
        // Encoding happens only when the count reaches exactly zero, so areas must not overlap or
        // repeat.
        if (remainingPixels == 0)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                jpegImage.Save(ms);
                var buff = new ChunkedByteArray(ms.ToArray());
                flusher.WriteAt(buff, buff.GetLength());
                flusher.FlushBlock(height);
            }
        }
    }

    /// <summary>
    /// Performs releasing of managed objects.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (jpegImage != null)
        {
            jpegImage.Dispose();
            jpegImage = null;
        }

        base.ReleaseManagedResources();
    }
}
