/*
 * Applies a text signature to a ZenbeMex Document, either as the document's built-in watermark or
 * as a floating text shape on each requested page. Sign builds a TextStyle2 from the options and
 * uses the Native flag to pick the path. The shape path walks every Run and acts on the first
 * top-level run of each requested page. There it inserts a shape behind the text, sized by the
 * options' renderer for that page's size, records the signature and drops the page from its list.
 * The native path sets the document watermark once and records a single signature with a zero
 * rectangle on page 0.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

internal sealed partial class TextSigner : TypeCache<TextSigner>, ISignatureHandler4
{
    private partial struct TextStyle2
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color color;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fontFamily;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int fontSize;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool bold;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool italic;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool underline;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool strikeThrough;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double opacity;

        /// <summary>
        /// Read back through GetRotation. The shape path sets Shape.Rotation only when this value
        /// is not a multiple of 360, and the native path turns it into a watermark layout.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int rotation;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly double DefaultRotation = 90.0;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly double FullPercent = 100.0;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly double DefaultTransparency = 0.5;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly double DiagonalRotation = 45.0;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string DefaultFontFamily = "Arial";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly int DefaultFontSize = 14;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly bool DefaultBold = false;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly bool DefaultItalic = false;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly bool DefaultUnderline = false;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly bool DefaultStrikeThrough = false;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Color DefaultForeColor = Color.LightGray;

    /// <summary>
    /// Alpha is 0, so this colour is fully transparent.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Color DefaultFillColor = Color.FromArgb(0, 0, 0, 0);

    /// <summary>
    /// Does nothing unless the options are TextSignOptions and the processor's native document is
    /// an ZenbeMex Document.
    /// </summary>
    public void Sign(SignedDocumentProcessor processor, SignOptions options)
    {
        TextSignOptions textSignOptions = default(TextSignOptions);
        Document document = default(Document);
        textSignOptions = (options as TextSignOptions);
        // processor.GetDocument() is dereferenced before any check, so the processor must be
        // non-null.
        document = (processor.GetDocument().GetNativeDocument() as Document);
        if (document != null && textSignOptions != null)
        {
            TextStyle2 style = new TextStyle2(textSignOptions);
            if (textSignOptions.Native)
            {
                SignWithNativeWatermark(textSignOptions, document, style);
                return;
            }
            SignWithShapes(processor, textSignOptions, document, style);
        }
    }

    private void SignWithShapes(SignedDocumentProcessor processor, TextSignOptions options, Document document, TextStyle2 style)
    {
        DocumentBuilder documentBuilder = new DocumentBuilder(document);
        LayoutCollector layoutCollector = new LayoutCollector(document);
        // Requested pages, resolved against PageCount; entries are removed as pages get signed.
        List<int> list = options.GetPageNumbers(document.PageCount);
        Run run = default(Run);
        ZenbeMex.Drawing.Shape shape = default(ZenbeMex.Drawing.Shape);
        foreach (Run item in document.GetChildNodes(NodeType.Run, true))
        {
            run = item;
            // A false return from the progress call ends the walk, and any remaining pages stay
            // unsigned.
            if (!processor.RaiseProcessProgress())
            {
                break;
            }
            // The shape path compares this value with the requested numbers and passes it minus
            // one to GetPageInfo, so page 3 reads page info 2.
            int startPageIndex = layoutCollector.GetStartPageIndex(run);
            // Pages not requested, or already signed and removed, are skipped, as are runs that
            // are not top-level, so each page gets at most one shape.
            if (!list.Contains(startPageIndex) || !DocumentHelpers2.IsTopLevelRun(run))
            {
                continue;
            }
            shape = new ZenbeMex.Drawing.Shape(document, ShapeType.TextPlainText);
            shape.TextPath.Text = options.Text;
            shape.TextPath.Size = style.GetFontSize();
            shape.TextPath.FontFamily = style.GetFontFamily();
            shape.TextPath.Bold = style.GetBold();
            shape.TextPath.Italic = style.GetItalic();
            shape.TextPath.Underline = style.GetUnderline();
            shape.TextPath.StrikeThrough = style.GetStrikeThrough();
            foreach (SignatureExtension extension in options.Extensions)
            {
                // Any TextShadow extension turns the shadow on, so the first one found ends the
                // search.
                if (extension is TextShadow)
                {
                    shape.TextPath.Shadow = true;
                    break;
                }
            }
            shape.Fill.BackColor = style.GetColor();
            shape.Fill.Opacity = style.GetOpacity();
            shape.StrokeColor = style.GetColor();
            shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
            shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
            shape.WrapType = WrapType.None;
            shape.VerticalAlignment = ZenbeMex.Drawing.VerticalAlignment.Center;
            shape.HorizontalAlignment = ZenbeMex.Drawing.HorizontalAlignment.Center;
            shape.ZOrder = 0;
            shape.BehindText = true;
            // The renderer gets this page's size before CalculateBounds runs, so pages of
            // different sizes get their own placement.
            SizeF sizeInPoints = document.GetPageInfo(startPageIndex - 1).SizeInPoints;
            options.GetOrCreateRenderer().SetPageSize(sizeInPoints);
            RectangleF rectangleF = options.GetOrCreateRenderer().CalculateBounds(style.GetRotation());
            shape.Top = rectangleF.Top;
            shape.Left = rectangleF.Left;
            shape.Width = rectangleF.Width;
            shape.Height = rectangleF.Height;
            // Rotation is left unset for 0 and whole turns: 45 sets it, while 360 or -720 do not.
            if (style.GetRotation() != 0 && style.GetRotation() % 360 != 0)
            {
                shape.Rotation = style.GetRotation();
            }
            // The shape is inserted at this run, which anchors it to the run's page.
            documentBuilder.MoveTo(run);
            documentBuilder.InsertNode(shape);
            // Records a signature for the placed bounds on this page, using the options'
            // RotationAngle rather than the style rotation.
            DocumentHelpers2.CreateSignature(TransparentSignatureRenderer.ToSystemRectangle(rectangleF), options, startPageIndex, options.RotationAngle, null);
            processor.LogSignatureAdded(options, startPageIndex);
            // Removing the page makes later runs on it skip, and an emptied list ends the walk
            // early.
            list.Remove(startPageIndex);
            if (list.Count == 0)
            {
                break;
            }
        }
    }

    private void SignWithNativeWatermark(TextSignOptions options, Document document, TextStyle2 style)
    {
        // The style rotation is reduced to a watermark layout, and that layout, not the raw angle,
        // later gives the recorded rotation.
        WatermarkLayout watermarkLayout = WatermarkOptionsHelper.ToWatermarkLayout(style.GetRotation());
        // Semitransparency is set for any opacity other than exactly 1.0, and the integer font
        // size is cast to float.
        TextWatermarkOptions textWatermarkOptions = new TextWatermarkOptions
        {
            FontFamily = style.GetFontFamily(),
            FontSize = (float)style.GetFontSize(),
            Color = style.GetColor(),
            Layout = watermarkLayout,
            IsSemitrasparent = (style.GetOpacity() != 1.0)
        };

        document.Watermark.SetText(options.Text, textWatermarkOptions);
        // The record gets a zero rectangle and page 0, since the watermark is set on the whole
        // document rather than at one position.
        Rectangle rectangle = new Rectangle(0, 0, 0, 0);
        int rotationAngle = WatermarkOptionsHelper.ToLayoutValue(watermarkLayout);
        TextSignature textSignature = DocumentHelpers2.CreateSignature(rectangle, options, 0, rotationAngle, null) as TextSignature;
        // The cast can give null, and in that case the Native flag is not set.
        if (textSignature != null)
        {
            textSignature.Native = true;
        }
    }
}
