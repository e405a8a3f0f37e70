/*
 * Walks a drawing tree and passes each element's begin and end to a ShapeWriter, with extra
 * handling for images. Metafile images are rendered into a drawing group that is walked in turn,
 * so their contents reach the writer as ordinary shapes. Raster images may first be scaled down to
 * the document's maximum resolution before they are written, and other format codes write nothing.
 */
using System.Drawing;
using System.IO;
internal sealed class ImageSink : ReportVisitor
{
    private ShapeWriter writer;
    private WriterSettings settings;
    public ImageSink(ShapeWriter writer, RenderContext4 context, WriterSettings settings) : base(context)
    {
        this.writer = writer;
        this.settings = settings;
        SetVisible(true);
    }
    /// <summary>
    /// Calls back into the element so that the overload for its concrete type runs.
    /// </summary>
    public override void VisitBegin(IDrawable drawable)
    {
        drawable.Accept(this);
    }
    public override void VisitBegin(DrawingGroup group)
    {
        writer.WriteBegin(group);
    }
    public override void VisitEnd(DrawingGroup group)
    {
        writer.WriteEnd(group);
    }
    public override void VisitBegin(TextElement text)
    {
        writer.WriteBegin(text);
    }
    public override void VisitBegin(ShapeElement4 shape)
    {
        writer.WriteBegin(shape);
    }
    public override void VisitEnd(ShapeElement4 shape)
    {
        writer.WriteEnd(shape);
    }
    public override void VisitBegin(PathCollection paths)
    {
        writer.WriteBegin(paths);
    }
    public override void VisitEnd(PathCollection paths)
    {
        writer.WriteEnd(paths);
    }
    public override void VisitBegin(BezierCurve curve)
    {
        writer.WriteBegin(curve);
    }
    public override void VisitBegin(BezierSegment segment)
    {
        writer.WriteBegin(segment);
    }
    public override void VisitBegin(ArcShape3 arc)
    {
        writer.WriteBegin(arc);
    }
    public override void VisitBegin(ImageElement image)
    {
        // The clip is visited before the image content, so the writer receives it first.
        if (image.GetClip() != null)
        {
            VisitBegin(image.GetClip());
        }
        switch (image.GetFormat())
        {
            case ImageFormatCode.Emf:
            case ImageFormatCode.Wmf:
                ImageRenderer3 renderer = new ImageRenderer3(GetSource());
                DrawingGroup group = renderer.RenderToImage(image, IsActive());
                group.SetClip(image.GetClip());
                // The rendered group carries the image's clip, and the method returns here without
                // writing the image itself.
                group.Accept(this);
                return;
            case ImageFormatCode.Unknown:
            case ImageFormatCode.Jpeg:
            case ImageFormatCode.Png:
            case ImageFormatCode.Dib:
            case ImageFormatCode.Tiff:
            case ImageFormatCode.Gif:
                break;
            default:
                return;
        }
        int maxResolution = writer.GetDocument().GetSaveOptions().GetMaxResolution();
        // A limit of 0 or less turns downsampling off.
        if (maxResolution > 0)
        {
            // Any failure while decoding or resizing is swallowed, and the image is then written
            // with whatever data it holds at that point.
            try
            {
                using (Bitmap bitmap = new Bitmap(new MemoryStream(image.GetData())))
                {
                    SizeF size = image.GetSize();
                    double widthInches = UnitConverter2.PointsToInches(size.Width);
                    double heightInches = UnitConverter2.PointsToInches(image.GetSize().Height);
                    // Resolution is pixels per inch of displayed size: 600 pixels over 144 points,
                    // which is 2 inches, gives 300.
                    double horizontalResolution = bitmap.Width / widthInches;
                    double verticalResolution = bitmap.Height / heightInches;
                    // The JPEG filter is set whenever the bitmap decodes, even when no resizing
                    // follows.
                    writer.GetDocument().GetSaveOptions().SetImageFilter(FilterParams.Jpeg);
                    // Scaling needs both directions above the limit. With a limit of 150, a 2-inch
                    // side becomes 300 pixels, and the result is saved in the source bitmap's
                    // format to replace the image data.
                    if (horizontalResolution > maxResolution && verticalResolution > maxResolution)
                    {
                        int newWidth = (int) (widthInches * maxResolution);
                        int newHeight = (int) (heightInches * maxResolution);
                        using (Bitmap resized = new Bitmap(bitmap, newWidth, newHeight))
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                resized.Save(stream, bitmap.RawFormat);
                                image.SetData(stream.ToArray());
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        writer.WriteBegin(image);
    }
}
