/*
 * Rasterises text and adjusts images with System.Drawing, always returning PNG bytes, and measures
 * text to pick a font size that fits an area. Alongside these are page renderers that turn one
 * diagram or word-processing page at a time into an image stream. A BER writer frames content in
 * indefinite-length tags closed by end-of-contents octets, and a visitor turns path figures into
 * PostScript operators. Smaller types attach a typed value to a hierarchy node, re-save an
 * extracted archive as Lzip, and carry a text label on a handler.
 */
using System;

using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Linq;

internal static class TextImageTools
{
    /// <summary>
    /// Size is the tight bounds of the glyph outlines built with a typographic format, so it covers
    /// the painted ink rather than line advance or padding.
    /// </summary>
    public static SizeF MeasureTextSize(string a, GalnoRas.Conversion.Options.Convert.Font b)
    {
        RectangleF f = default(RectangleF);
        Font d = FontLoader.ToDrawingFont(b);
        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
        {
            graphicsPath.AddString(a, d.FontFamily, (int)d.Style, d.Size, Point.Empty, StringFormat.GenericTypographic);
            RectangleF bounds = graphicsPath.GetBounds();
            f = bounds;
            return new SizeF(f.Width, f.Height);
        }
    }

    /// <summary>
    /// Builds the same outline as MeasureTextSize and paints it onto a transparent bitmap sized to
    /// the truncated bounds; c is an HTML colour string such as "#FF0000".
    /// </summary>
    public static byte[] RenderTextToPng(string a, GalnoRas.Conversion.Options.Convert.Font b, string c)
    {
        Font d = FontLoader.ToDrawingFont(b);
        using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
        {
            graphicsPath.AddString(a, d.FontFamily, (int)d.Style, d.Size, Point.Empty, StringFormat.GenericTypographic);
            RectangleF bounds = graphicsPath.GetBounds();
            using (Bitmap image = LoaderFactory2.CreateBitmap((int)bounds.Width, (int)bounds.Height))
            using (Graphics graphics = Graphics.FromImage(image))
            using (SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml(c)))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.Clear(Color.Transparent);
                // Moves the path so its bounds' top-left lands one pixel above and left of the
                // bitmap origin, because bounds.X and bounds.Y are often non-zero.
                graphics.TranslateTransform((-(bounds.X + 1.0F)), (-(bounds.Y + 1.0F)));
                graphics.FillPath(brush, graphicsPath);
                using (MemoryStream ms = new MemoryStream())
                {
                    image.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// b is the amount of fade. Any b at or below zero returns the input array itself without
    /// decoding it.
    /// </summary>
    public static byte[] FadeImage(byte[] a, float b)
    {
        if (b > 0.0F)
        {
            using (MemoryStream input = new MemoryStream(a))
            {
                Bitmap src = LoaderFactory2.LoadBitmap(input);
                Bitmap result = LoaderFactory2.CreateBitmap(src.Width, src.Height);
                using (Graphics g = Graphics.FromImage(result))
                {
                    ColorMatrix colorMatrix = new ColorMatrix();
                    // Matrix33 scales alpha in an otherwise identity matrix, so b = 0.25 keeps 75%
                    // of each pixel's opacity.
                    colorMatrix.Matrix33 = (1.0F - b);
                    ImageAttributes imageAttributes = new ImageAttributes();
                    imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.DrawImage(src, new Rectangle(0, 0, result.Width, result.Height), 0, 0, src.Width, src.Height, GraphicsUnit.Pixel, imageAttributes);
                    imageAttributes.Dispose();
                }
                byte[] bitmapbytes;
                using (MemoryStream stream = new MemoryStream())
                {
                    result.Save(stream, ImageFormat.Png);
                    bitmapbytes = stream.ToArray();
                }
                src.Dispose();
                result.Dispose();
                return bitmapbytes;
            }
        }
        return a;
    }

    /// <summary>
    /// Rotates by b degrees into a canvas that grows to hold the rotated picture; b of exactly zero
    /// returns the input array unchanged.
    /// </summary>
    public static byte[] RotateImage(byte[] a, float b)
    {
        if (b > 0.0F || b < 0.0F)
        {
            using (MemoryStream stream = new MemoryStream(a))
            {
                Bitmap image = LoaderFactory2.LoadBitmap(stream);
                float heigh = image.Height;
                float width = image.Width;
                // The angle sign is flipped here, but only the absolute sine and cosine are used,
                // so the canvas size is the same for either direction.
                double num = (3.1415926535897931 * (double)b * -1.0 / 180.0);
                double num2 = (double)heigh * Math.Abs(Math.Sin(num));
                double num3 = (double)heigh * Math.Abs(Math.Cos(num));
                double num4 = (double)width * Math.Abs(Math.Cos(num));
                double num5 = (double)width * Math.Abs(Math.Sin(num));
                // Bounding box of a rotated w×h rectangle: w|cos|+h|sin| by w|sin|+h|cos|. A
                // 100×50 image at 90° gives a 50×100 canvas.
                double num6 = num4 + num2;
                double num7 = num5 + num3;
                Bitmap bitmap2 = LoaderFactory2.CreateBitmap((int)num6, (int)num7);
                using (Graphics graphics = Graphics.FromImage(bitmap2))
                {
                    // Rotation is about the canvas centre: translate there, rotate, translate
                    // back.
                    graphics.TranslateTransform((float)bitmap2.Width / 2f, (float)bitmap2.Height / 2f);
                    graphics.RotateTransform(b);
                    graphics.TranslateTransform(-(float)bitmap2.Width / 2f, -(float)bitmap2.Height / 2f);
                    // Centres the original image on the canvas before the rotation applies; for
                    // the 100×50 at 90° example it is drawn at (-25, 25).
                    graphics.DrawImage(image, ((float)num6 - width) / 2f, ((float)num7 - heigh) / 2f, width, heigh);
                }
                byte[] bytes;
                using (MemoryStream stream2 = new MemoryStream())
                {
                    bitmap2.Save(stream2, ImageFormat.Png);
                    bytes = stream2.ToArray();
                }
                image.Dispose();
                bitmap2.Dispose();
                return bytes;
            }
        }
        return a;
    }

    public static SizeF GetImageSize(byte[] a)
    {
        SizeF size;
        using (MemoryStream input = new MemoryStream(a))
        {
            Bitmap image = LoaderFactory2.LoadBitmap(input);
            SizeF num12 = new SizeF((float)image.Width, (float)image.Height);
            size = num12;
            image.Dispose();
        }
        return size;
    }

    /// <summary>
    /// Takes the line with the most characters as the widest and tries sizes 18 to 180 in steps of
    /// one, stopping at the first size whose measured text no longer fits the budget.
    /// </summary>
    public static float FitFontSize(SizeF a, string[] b, GalnoRas.Conversion.Options.Convert.Font c)
    {
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < b.Length; i++)
        {
            string text = b[i];
            if (text.Length > num2)
            {
                num2 = text.Length;
                num = i;
            }
        }
        GalnoRas.Conversion.Options.Convert.Font font = null;
        for (int j = 18; j <= 180; j++)
        {
            font = new GalnoRas.Conversion.Options.Convert.Font(c.FamilyName, j);
            font.Bold = c.Bold;
            font.Italic = c.Italic;
            font.Underline = c.Underline;
            SizeF sizeF = TextImageTools.MeasureTextSize(b[num], font);
            // The budget uses the area's diagonal minus a 40 margin and the stacked line heights.
            // For a 300×400 area (diagonal 500) and two lines of height h and width w, the loop
            // stops once w + 4h >= 420.
            double num3 = Math.Sqrt((double)(a.Width * a.Width + a.Height * a.Height));
            double num4 = num3 - 40.0 - (double)(sizeF.Height * (float)b.Length);
            if (sizeF.Width + sizeF.Height * (float)b.Length + 40f >= num4)
            {
                // The size that first meets the limit is returned, not the one before it; if no
                // size meets it, 180 is returned.
                break;
            }
        }
        if (!(font != null))
        {
            return 30f;
        }
        return font.Size;
    }

    /// <summary>
    /// Width is that of the widest line, and height is that same line's height times the number of
    /// lines. Widths 80 and 120 with the wider one 20 high over three lines give 120×60.
    /// </summary>
    public static SizeF MeasureLines(string[] a, GalnoRas.Conversion.Options.Convert.Font b)
    {
        SizeF sizeF = new SizeF(0f, 0f);
        foreach (string text in a)
        {
            SizeF sizeF2 = TextImageTools.MeasureTextSize(text, b);
            if (sizeF2.Width > sizeF.Width)
            {
                sizeF = sizeF2;
            }
        }
        return new SizeF(sizeF.Width, sizeF.Height * (float)a.Length);
    }
}

/// <summary>
/// Wraps a value of any type as a hierarchy node; construction goes only through the two factories.
/// </summary>
internal sealed class TypedNode<T> : HierarchyNode
{
    internal readonly T Value;

    private TypedNode(T a, DocumentKind2 b, string c)
        : base(b, c)
    {
        Value = a;
    }

    internal static TypedNode<T> Create(T a, DocumentKind2 b)
    {
        // Unnamed nodes get an empty string as their name, not null.
        return new TypedNode<T>(a, b, string.Empty);
    }

    internal static TypedNode<T> CreateNamed(T a, DocumentKind2 b, string c)
    {
        return new TypedNode<T>(a, b, c);
    }

    /// <summary>
    /// Returns the simple type name of T, without its namespace.
    /// </summary>
    internal string GetTypeName()
    {
        return typeof(T).Name;
    }
}

/// <summary>
/// Renders one diagram page as JPEG through a single save-options object that is reused across
/// calls.
/// </summary>
internal sealed class DiagramPageWriter : JpgViewBase
{
    private Aspose.Diagram.Saving.ImageSaveOptions saveOptions;

    private readonly VisioPageLoader loader;

    private VisioPageLoader GetLoader()
    {
        return loader;
    }

    protected internal override void WritePage(int pageNumber, Stream output)
    {
        Aspose.Diagram.Saving.ImageSaveOptions imageSaveOptions = GetSaveOptions(pageNumber);
        GetLoader().GetDiagram().RenderPage(pageNumber, imageSaveOptions, output);
    }

    /// <summary>
    /// The options are built on the first call and kept. Later calls only change PageIndex, and
    /// only for multi-page diagrams, so single-page diagrams keep the default index.
    /// </summary>
    private Aspose.Diagram.Saving.ImageSaveOptions GetSaveOptions(int a)
    {
        if (saveOptions == null)
        {
            saveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.JPEG);
            saveOptions.PageCount = 1;
            saveOptions.DefaultFont = RenderSettings3.DefaultFontName;
            saveOptions.JpegQuality = (int)RenderSettings3.Quality;
            saveOptions.EnlargePage = false;
        }
        if (!GetLoader().GetDiagram().IsSinglePage())
        {
            saveOptions.PageIndex = GetLoader().GetPageIndex(a);
        }
        return saveOptions;
    }
}

/// <summary>
/// Chooses the image format once at construction: BMP by default, PNG when requested, and JPEG for
/// any other preview format.
/// </summary>
internal sealed class WordsPageRenderer : PreviewGenerator4
{
    private readonly ZenbeMex.Document document;

    private readonly ZenbeMex.SaveFormat saveFormat;

    public WordsPageRenderer(GalnoRas.Metadata.Options.PreviewOptions a, ZenbeMex.Document b)
        : base(a)
    {
        document = b;
        saveFormat = ZenbeMex.SaveFormat.Bmp;
        if (a.PreviewFormat != GalnoRas.Metadata.Options.PreviewOptions.PreviewFormats.BMP)
        {
            saveFormat = ((a.PreviewFormat != GalnoRas.Metadata.Options.PreviewOptions.PreviewFormats.PNG) ? ZenbeMex.SaveFormat.Jpeg : ZenbeMex.SaveFormat.Png);
        }
    }

    protected override int GetPageCount()
    {
        return document.PageCount;
    }

    protected override void RenderPage(int a, Stream b)
    {
        // a is 1-based, while ZenbeMex page indexes and PageSet are 0-based.
        ZenbeMex.Rendering.PageInfo pageInfo = document.GetPageInfo(a - 1);
        ZenbeMex.Saving.ImageSaveOptions imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(saveFormat);
        // Scales the resolution so that the page's 300-dpi pixel size maps onto the requested
        // size. A page 2550 px wide at 300 dpi with width 850 requested gives 100 dpi.
        if (HasDimensions())
        {
            System.Drawing.Size sizeInPixels = pageInfo.GetSizeInPixels(1f, 300f);
            imageSaveOptions.HorizontalResolution = 300f * (float)GetPreviewOptions().Width / (float)sizeInPixels.Width;
            imageSaveOptions.VerticalResolution = 300f * (float)GetPreviewOptions().Height / (float)sizeInPixels.Height;
        }
        // Runs after the dimension scaling, so an explicit resolution wins when both are set.
        if (HasResolution())
        {
            imageSaveOptions.HorizontalResolution = GetPreviewOptions().Resolution;
            imageSaveOptions.VerticalResolution = GetPreviewOptions().Resolution;
        }
        imageSaveOptions.PageSet = new ZenbeMex.Saving.PageSet(a - 1);
        document.Save(b, imageSaveOptions);
    }
}

/// <summary>
/// Writes BER values with indefinite length: a header of tag bytes each followed by 0x80, then
/// content, then end-of-contents pairs from Finish. WriteHeader must come first and Finish last.
/// </summary>
internal class ChunkedStreamWriter : StreamBackedWriter
{
    private bool tagged;

    private bool isExplicit;

    private int tagNo;

    public ChunkedStreamWriter(Stream a, int b, bool c)
        : base(a)
    {
        tagged = true;
        isExplicit = c;
        tagNo = b;
    }

    /// <summary>
    /// Each call wraps the current stream in a new BerObjectWriter, so encoded objects go straight
    /// into this chunk's content.
    /// </summary>
    public override void Write(AsnEncodable obj)
    {
        new BerObjectWriter(ResolveStream()).WriteObject(obj);
    }

    public override Stream GetStream()
    {
        return ResolveStream();
    }

    public override void Finish()
    {
        WriteTrailer();
    }

    private void WriteIndefiniteTag(int a)
    {
        ResolveStream().WriteByte((byte)a);
        ResolveStream().WriteByte(128);
    }

    /// <summary>
    /// Always takes the tagged branch, since the constructor sets tagged to true. Explicit tagging
    /// writes a constructed context tag and then the inner tag a. Implicit tagging replaces a,
    /// keeping its constructed bit 0x20. With tagNo 0, explicit, and a = 0x30, the header is A0 80
    /// 30 80.
    /// </summary>
    protected void WriteHeader(int a)
    {
        if (tagged)
        {
            int num = tagNo | 0x80;
            if (isExplicit)
            {
                WriteIndefiniteTag(num | 0x20);
                WriteIndefiniteTag(a);
            }
            else if ((a & 0x20) != 0)
            {
                WriteIndefiniteTag(num | 0x20);
            }
            else
            {
                WriteIndefiniteTag(num);
            }
        }
        else
        {
            WriteIndefiniteTag(a);
        }
    }

    protected void CopyFrom(Stream a)
    {
        StreamUtility.CopyStream(a, ResolveStream());
    }

    /// <summary>
    /// One 00 00 closes the inner value; explicit tagging opened a second indefinite length that
    /// needs its own pair. The explicit example above ends with 00 00 00 00.
    /// </summary>
    protected void WriteTrailer()
    {
        ResolveStream().WriteByte(0);
        ResolveStream().WriteByte(0);
        if (tagged && isExplicit)
        {
            ResolveStream().WriteByte(0);
            ResolveStream().WriteByte(0);
        }
    }
}

/// <summary>
/// Walks a path through visitor callbacks and emits PostScript path operators. The startNewFigure
/// flag carries across callbacks so that the first point of each figure becomes a moveto.
/// </summary>
internal sealed class PostScriptPathWriter : IAnnotationSink
{
    [IndexAttribute]
    private readonly PostScriptWriter2 writer;

    private bool startNewFigure;

    internal PostScriptPathWriter(PostScriptWriter2 a)
    {
        writer = a;
    }

    [MarkerAttribute3]
    internal void RenderPath(PathBuilder a)
    {
        // Starts a fresh path before the builder calls back into the Visit methods below.
        writer.WriteOperator("newpath");
        a.Paint((IAnnotationSink)this);
    }

    void IAnnotationSink.Visit(PathFigure figure)
    {
        // Marks that the next emitted point opens a figure.
        startNewFigure = true;
    }

    /// <summary>
    /// Closes the figure when it is flagged closed; an open figure ends without closepath.
    /// </summary>
    void IAnnotationSink.RebuildAfterChange(PathFigure path)
    {
        if (path.IsClosed())
        {
            writer.WriteOperator("closepath");
        }
    }

    /// <summary>
    /// An empty point list writes nothing and leaves the flag set for the next segment. If a figure
    /// is already in progress, every point, the first included, becomes a lineto.
    /// </summary>
    void IAnnotationSink.Visit(PointPath path)
    {
        if (path.GetPoints().GetCount() <= 0)
        {
            return;
        }
        for (int i = 0; i < path.GetPoints().GetCount(); i++)
        {
            if (startNewFigure)
            {
                MoveTo(path.GetPoints()[0]);
                startNewFigure = false;
            }
            else
            {
                LineTo(path.GetPoints()[i]);
            }
        }
    }

    /// <summary>
    /// Joins the curve's start to the current figure, or moves to it when a figure begins, because
    /// curveto starts from the current point.
    /// </summary>
    void IAnnotationSink.Visit(BezierSegment segment)
    {
        if (startNewFigure)
        {
            MoveTo(segment.StartPoint2());
            startNewFigure = false;
        }
        else
        {
            LineTo(segment.StartPoint2());
        }
        System.Drawing.PointF[] array = new System.Drawing.PointF[3];
        array[0] = segment.Control1();
        array[1] = segment.Control2();
        array[2] = segment.EndPoint2();
        CurveTo(array);
    }

    private void MoveTo(PointF a)
    {
        WritePoint(a);
        writer.WriteOperator("moveto");
    }

    private void LineTo(PointF a)
    {
        WritePoint(a);
        writer.WriteOperator("lineto");
    }

    /// <summary>
    /// Writes the three control and end points, six numbers in all, before curveto, matching
    /// PostScript's operand order.
    /// </summary>
    private void CurveTo(PointF[] a)
    {
        for (int i = 0; i < a.Length; i++)
        {
            WritePoint(a[i]);
        }
        writer.WriteOperator("curveto");
    }

    /// <summary>
    /// Writes x then y, each formatted by NumberFormatter.
    /// </summary>
    private void WritePoint(PointF a)
    {
        writer.WriteValue(NumberFormatter.Format(a.X));
        writer.WriteValue(NumberFormatter.Format(a.Y));
    }
}

internal sealed class LzipSaver2 : ConverterBase2
{
    /// <summary>
    /// Pairs each type that CompressionLoader can load with Lz as the target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.CompressionFileType.Lz });

    protected override void WriteCompressed(IConvertibleDocument a, Stream b, CancellationToken c = default(CancellationToken))
    {
        // The cast throws InvalidCastException for any document that is not an
        // LzipArchiveDocument.
        LzipArchiveDocument nvx = (LzipArchiveDocument)(object)a;
        using (Aspose.Zip.Lzip.LzipArchive lzipArchive = LoaderFactory2.CreateLzipArchive())
        {
            using MemoryStream memoryStream = new MemoryStream();
            // Extracts the whole payload into memory, so the memory needed grows with the
            // decompressed size.
            nvx.GetArchive().Extract((Stream)memoryStream);
            // Rewinds the buffer so the new archive reads the payload from its start rather than
            // from its end.
            memoryStream.Position = 0L;
            lzipArchive.SetSource((Stream)memoryStream);
            lzipArchive.Save(b);
        }
    }
}

internal sealed class LabeledHub : HandlerBase
{
    private string label;

    /// <summary>
    /// a and b go to the base handler; c becomes the label through SetLabel.
    /// </summary>
    public LabeledHub(DocumentFormat a, string b, string c)
        : base(a, b)
    {
        SetLabel(c);
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string a)
    {
        label = a;
    }
}
