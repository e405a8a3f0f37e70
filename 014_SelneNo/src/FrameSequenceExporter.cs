using SelneNo;
using SelneNo.ImageOptions;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Frames are written as one series. The writer is created at frame 0, each frame is appended, and
/// EndExport finishes it. CanExport always returns false.
/// </summary>
internal sealed class FrameSequenceExporter : ImageExporterBase
{
    private Rectangle buff;
    private List<DataElement> xmps;
    private DicomWriter latestSeriesWriter;

    /// <summary>
    /// Gets the name of the codec.
    /// </summary>
    /// <returns>The name of the codec.</returns>
    protected override string GetFormatName()
    {
        return StringDecoder.DecodeString(312536021);
    }

    /// <summary>
    /// Determines whether this instance can save the specified image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="options">Transform options</param>
    /// <returns></returns>
    protected override bool CanExport(Image image, ImageOptionsBase options)
    {
        return false;
    }

    protected override bool ShouldStopExport()
    {
        return false;
    }

    /// <summary>
    /// Saves the image to the specified stream using the selected save options
    /// </summary>
    /// <param name="image">Image to save</param>
    /// <param name="stream">Stream to save image to</param>
    /// <param name="saveOptions">Save options.</param>
    /// <param name="bounds">Image bounds</param>
    protected override void ExportSingleImage(Image image, Stream stream, ImageOptionsBase saveOptions, Rectangle bounds)
    {
        throw new NotSupportedException();
    }

    protected override void BeginExport(Image image, Stream stream, ImageOptionsBase options, ExporterBase.PageContext settings, Rectangle bounds, bool hasAlpha)
    {
        // These bounds are the starting canvas. Frame 0 may enlarge it.
        this.buff = bounds;
        if (options != null)
        {
            if (options.XmpData != null)
            {
                // XMP tags are read once per export and handed to the writer.
                xmps = DicomOptionsHelper.ReadXmpTags(options.XmpData);
            }
        }
    }

    protected override void EndExport(bool disposing, ExporterBase.PageContext settings)
    {
        // The writer exists only after frame 0 has been rendered.
        this.latestSeriesWriter.Finish();
    }

    /// <summary>
    /// Saves the data part of image by graphics format specification.
    /// </summary>
    /// <param name="settings">The export page context.</param>
    /// <param name="image">Source image instance.</param>
    /// <param name="stream">Target output stream.</param>
    /// <param name="saveOptions">Save options.</param>
    /// <param name="bounds">Exporting part of image.</param>
    protected override void RenderRaster(ExporterBase.PageContext settings, RasterImage image, Stream stream, ImageOptionsBase saveOptions, Rectangle bounds)
    {
        // Header and writer are set up once, at frame 0. Later frames reuse the writer.
        if (settings.GetFrameIndex() == 0)
        {
            if (image is SelneNo.IAnimationFrame animationFrame)
            {
                // The frame offset moves the bounds into canvas space. Bounds (0,0,100,50) with
                // offset (10,5) become (10,5,100,50), with right edge 110.
                bounds = new Rectangle(bounds.Left + animationFrame.FrameLeft, bounds.Top + animationFrame.FrameTop, bounds.Width, bounds.Height);
            }
            // The canvas grows to hold the frame and keeps its origin. A canvas of (0,0,100,100)
            // with frame right 110 and bottom 60 becomes 110x100.
            if (bounds.Right > buff.Right || bounds.Bottom > buff.Bottom)
                this.buff = new Rectangle(buff.Location, new Size(Math.Max(bounds.Right, buff.Right) - buff.Left, Math.Max(bounds.Bottom, buff.Bottom) - buff.Top));

            var opt = DicomOptionsHelper.NormalizeOptions(saveOptions as DicomOptions);
            this.latestSeriesWriter = new DicomWriter(stream, this.buff, this.GetExportImage().GetDataSet(), opt,
                settings.GetExportedCount(), this.xmps);
            // Header elements are written before the first frame.
            this.latestSeriesWriter.WriteElements(null);
        }

        this.latestSeriesWriter.WriteFrame(image);
    }
}
