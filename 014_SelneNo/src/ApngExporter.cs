/*
 * Writes an animated PNG one rasterized frame at a time. BeginSave requires ApngOptions and opens
 * an ApngWriter on the output stream. ExportRaster then runs once per frame; while the writer
 * reports no written frames, it first initializes the writer and writes the animation control
 * block. EndSave finishes the writer. In this class, output comes only from ExportRaster, because
 * CanSaveImage returns false and SaveRaster throws.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Apng;
using SelneNo.ImageOptions;

internal sealed class ApngExporter : RasterizingExporter
{
    /// <summary>
    /// BeginSave creates this writer, and every later ExportRaster and EndSave call shares it; its
    /// written-frame count tells ExportRaster which call is the first frame.
    /// </summary>
    private ApngWriter writer;
    private ApngOptions apngOptions;

    public ApngExporter()
    {
    }

    protected override string FormatName()
    {
        return StringTable.GetString(1522906375);
    }

    protected override bool CanSaveImage(Image image, ImageOptionsBase options)
    {
        return false;
    }

    protected override bool RequiresPalette()
    {
        return false;
    }

    protected override void SaveRaster(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        throw new NotSupportedException();
    }

    protected override void ExportRaster(RenderHost.ExportContext context, RasterImage image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        ApngWriter currentWriter = this.writer;
        RasterImage defaultImage = null;
        if (currentWriter.GetWrittenFrameCount() == 0)
        {
            currentWriter.Initialize(this.apngOptions, image, bounds);
            ApngImage sourceImage = this.GetSourceImage() as ApngImage;
            defaultImage = sourceImage != null ? sourceImage.GetDefaultImage() : null;
            // A negative NumPlays means the play count comes from the source APNG, or 0 when the
            // source is not one; for example, -1 with a source count of 3 writes 3.
            int numPlays = this.apngOptions.NumPlays;
            if (numPlays < 0)
            {
                numPlays = sourceImage != null ? sourceImage.NumPlays : 0;
            }

            currentWriter.WriteAnimationControl(context.GetFrameCount(), numPlays);
        }

        int frameTime = (int)this.apngOptions.DefaultFrameTime;
        int frameLeft = 0;
        int frameTop = 0;
        DisposeOp disposeOp = DisposeOp.Background;
        BlendOp blendOp = BlendOp.Source;
        IAnimationFrame frame = image as IAnimationFrame;
        if (frame != null)
        {
            frameTime = frame.FrameTime;
            frameLeft = frame.FrameLeft;
            frameTop = frame.FrameTop;
            // Preserve maps to no disposal with Over blending. Previous keeps Source blending. Any
            // other method keeps the Background and Source defaults set above.
            switch (frame.DisposalMethod)
            {
                case AnimationDisposalMethods.Preserve:
                    disposeOp = DisposeOp.None;
                    blendOp = BlendOp.Over;
                    break;
                case AnimationDisposalMethods.Previous:
                    disposeOp = DisposeOp.Previous;
                    break;
            }
        }

        // defaultImage is set only on the first call, so the default image is written once, before
        // the first frame.
        if (defaultImage != null)
        {
            currentWriter.WriteDefaultImage(defaultImage);
        }

        currentWriter.WriteFrame(image, frameTime, frameLeft, frameTop, disposeOp, blendOp);
    }

    protected override void BeginSave(Image image, Stream stream, ImageOptionsBase options, RenderHost.ExportContext context, Rectangle bounds, bool isVector)
    {
        this.apngOptions = options as ApngOptions;
        if (this.apngOptions == null)
        {
            throw new ArgumentException(StringTable.GetString(1522906376), StringTable.GetString(1522906604));
        }

        this.writer = new ApngWriter(stream);
    }

    protected override void EndSave(bool success, RenderHost.ExportContext context)
    {
        this.writer.Finish();
    }
}
