/*
 * Writes integer pixel rows of a TIFF page through a TiffJpegPageWriter created on the first
 * WriteInt32Rows call. That writer keeps the flusher passed on the first call, so later flushers
 * are ignored. ReleaseResources disposes and drops the writer before the base releases its own
 * resources.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::System.Threading.Tasks;

internal sealed class TiffScanlineWriter : TiffRasterBase
{
    private readonly int width;
    private readonly int height;
    private TiffJpegPageWriter pageWriter;

    public TiffScanlineWriter(global::Aspose.PSD.ImageOptions.TiffOptions options, int width, int height)
        : base(options, width, height)
    {
        this.width = width;
        this.height = height;
    }

    public override void WriteInt32Rows(int[] pixels, global::Aspose.PSD.Rectangle area, IPageFlusher flusher)
    {
        if (pageWriter == null)
        {
            pageWriter = new TiffJpegPageWriter(width, height, flusher, GetOutputStream(), Options());
        }

        pageWriter.WritePixels(pixels, area);
    }

    protected override void ReleaseResources()
    {
        if (pageWriter != null)
        {
            pageWriter.Dispose();
            pageWriter = null;
        }

        base.ReleaseResources();
    }

}
