/*
 * Adds a text watermark to each selected page of a Words document. AddWatermark resolves colour,
 * font, opacity and rotation from the option and the class defaults, and builds one template shape
 * for the whole call. It then walks the document's runs in order; for the first run outside a
 * table on each pending page, it sizes the template to that page and inserts a clone at the run.
 * Pages without such a run get no watermark.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

/// <summary>
/// Adds text watermarks to Words documents.
/// </summary>
internal sealed class WordsTextWatermarker : SingletonBase<WordsTextWatermarker>, ISignHandler2
{
    internal static readonly double QuarterTurn = 90d;
    internal static readonly double FullPercent = 100d;
    internal static readonly double DefaultOpacity = 0.5;
    internal static readonly double DefaultRotation = 45d;
    internal static readonly string DefaultFontFamily = StringDecryptor.GetString(-2029200249);
    internal static readonly int DefaultFontSize = 14;
    internal static readonly bool DefaultBold = false;
    internal static readonly bool DefaultItalic = false;
    internal static readonly bool DefaultUnderline = false;
    internal static readonly bool DefaultStrikeout = false;
    internal static readonly Color DefaultColor = Color.LightGray;
    internal static readonly Color DefaultBackground = Color.FromArgb(0, 0, 0, 0);

    public void AddWatermark(SigningContext context, SignOptions o)
    {
        WordsSignTextOptions options = o as WordsSignTextOptions;
        Document document = context.GetDocument() as Document;
        DocumentBuilder builder = new DocumentBuilder(document);
        LayoutCollector collector = new LayoutCollector(document);

        if (document != null && options != null)
        {
            List<int> pages = options.GetPageNumbers(document.PageCount);
            // Each PickValue call receives this class's default, the option's value and the
            // options type's own default, in that order.
            Color color = options.PickValue(DefaultColor, options.ForeColor, SignTextOptions.DefaultForeColor);
            string fontFamily = options.PickValue(DefaultFontFamily, options.Font.FontFamily, GalnoRas.Signature.Domain.SignatureFont.DefaultFontFamily);
            int fontSize = options.PickValue(DefaultFontSize, (int)options.Font.FontSize, (int)GalnoRas.Signature.Domain.SignatureFont.DefaultFontSize);
            bool strikeout = options.SelectByFlag(DefaultStrikeout, options.Font.Strikeout, false);
            bool underline = options.SelectByFlag(DefaultUnderline, options.Font.Underline, false);
            bool bold = options.SelectByFlag(DefaultBold, options.Font.Bold, false);
            bool italic = options.SelectByFlag(DefaultItalic, options.Font.Italic, false);
            double opacity = options.PickValue(DefaultOpacity, ImageConverter.GetOpacity(options), WordsSignTextOptions.DefaultScale);
            // The chosen angle is truncated to whole degrees, so 45.7 becomes 45.
            int rotationAngle = (int)options.SelectByFlag<double>(options.NeedsRefresh(), DefaultRotation, options.RotationAngle);

            Shape watermark = new Shape(document, ShapeType.TextPlainText);
            watermark.TextPath.Text = options.Text;
            watermark.TextPath.Size = fontSize;
            watermark.TextPath.FontFamily = fontFamily;
            watermark.TextPath.Bold = bold;
            watermark.TextPath.Italic = italic;
            watermark.TextPath.Underline = underline;
            watermark.TextPath.StrikeThrough = strikeout;

            // Shadow is turned on if any extension is a TextShadow; the loop stops at the first
            // one.
            foreach (SignatureExtension extension in options.Extensions)
            {
                if (extension is TextShadow)
                {
                    watermark.TextPath.Shadow = true;
                    break;
                }
            }

            watermark.Fill.Color = color;
            watermark.Fill.Opacity = opacity;
            watermark.StrokeColor = color;
            watermark.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
            watermark.RelativeVerticalPosition = RelativeVerticalPosition.Page;
            watermark.WrapType = WrapType.None;
            watermark.VerticalAlignment = VerticalAlignment.Center;
            watermark.HorizontalAlignment = HorizontalAlignment.Center;
            // Page-relative, centered placement behind the text, with no wrapping, keeps the
            // watermark under the page body.
            watermark.ZOrder = 0;
            watermark.BehindText = true;

            foreach (Run run in document.GetChildNodes(NodeType.Run, true))
            {
                // Progress is raised for every run, including runs on pages already watermarked.
                context.RaiseProgress();
                int pageIndex = collector.GetStartPageIndex(run);
                if (pages.Contains(pageIndex) && WordsHelper.IsRunOutsideTable(run))
                {
                    // Page numbers from the list are passed to GetPageInfo less one, so a run on
                    // page 3 reads page info 2.
                    SizeF pageSize = document.GetPageInfo(pageIndex - 1).SizeInPoints;
                    PlacementLayout layout = new PlacementLayout(options, WordsHelper.GetDefaultHeight(), WordsHelper.GetDefaultWidth());
                    layout.SetFlipped(false);
                    RectangleF bounds = layout.CreateHeaderBand(pageSize, rotationAngle);
                    watermark.Top = bounds.Top;
                    watermark.Left = bounds.Left;
                    watermark.Width = bounds.Width;
                    watermark.Height = bounds.Height;

                    // Rotation is set only for angles that are not a multiple of 360, so 0, 360
                    // and -720 leave it unset, while 405 is applied as is.
                    if (rotationAngle != 0 && rotationAngle % 360 != 0)
                    {
                        watermark.Rotation = rotationAngle;
                    }

                    builder.MoveTo(run);
                    // A clone is inserted, so the template itself never enters the document and
                    // can be resized for the next page.
                    builder.InsertNode(watermark.Clone(true));
                    // Removing the page makes later runs on it skip, and the method returns once
                    // every selected page has one watermark.
                    pages.Remove(pageIndex);
                    if (pages.Count == 0)
                    {
                        return;
                    }
                }
            }
        }
    }
}
