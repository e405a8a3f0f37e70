/*
 * Stamps a text or image watermark onto each page of a PDF during conversion. Process returns the
 * document untouched unless it is a PdfPageStamper with watermark-capable options holding a text
 * or image watermark. Otherwise the matching Convert walks the pages and adds one stamp per page.
 * Stamps are cached in instance dictionaries keyed only by page size and never cleared, so pages
 * of equal size share one stamp object, and later documents on the same instance reuse those
 * stamps. Placement is either automatic along the page diagonal or taken from the explicit Left,
 * Top, size and rotation options.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DraneZo;
using DraneZo.Facades;
using DraneZo.Text;
using System.Drawing;
using GalnoRas.Conversion.Options.Convert;

internal sealed class WatermarkConverter2 : IConvertProcessor
{
    /// <summary>
    /// Page units subtracted from both indents in text auto-alignment and added to them in image
    /// auto-alignment.
    /// </summary>
    private const int Margin = 20;
    private readonly Dictionary<SizeF, TextStamp> cachedTextStamps = new Dictionary<SizeF, TextStamp>();
    private readonly Dictionary<SizeF, ImageStamp> cachedImageStamps = new Dictionary<SizeF, ImageStamp>();

    public WatermarkConverter2()
    {
    }

    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default)
    {
        if (!(document is PdfPageStamper) ||
            (!(options is IWatermarkedQuavaLioptions watermarkedQuavaLioptions)))
        {
            return document;
        }

        var pdfQuavaLioptions = options as PdfQuavaLioptions;
        switch (watermarkedQuavaLioptions.Watermark)
        {
            case WatermarkTextOptions textWatermarkOptions:
                // For PDF output in any format other than PDF/A-1a, Transparency is forced to 0 on
                // the caller's options object, giving Opacity 1; non-PDF options keep their value.
                if (pdfQuavaLioptions != null &&
                    pdfQuavaLioptions.PdfOptions.PdfFormat != PdfFormats.PdfA_1A)
                {
                    ((WatermarkTextOptions) watermarkedQuavaLioptions.Watermark).Transparency = 0;
                }

                return Convert(document, textWatermarkOptions);
            case WatermarkImageOptions imageWatermarkOptions:
                if (pdfQuavaLioptions != null &&
                    pdfQuavaLioptions.PdfOptions.PdfFormat != PdfFormats.PdfA_1A)
                {
                    imageWatermarkOptions.Transparency = 0;
                }

                return Convert(document, (WatermarkImageOptions) watermarkedQuavaLioptions.Watermark);
            default:
                return document;
        }
    }

    private IConvertibleDocument Convert(IConvertibleDocument document, WatermarkTextOptions watermark)
    {
        var aspDocument = ((PdfPageStamper) document).GetNative();
        // DraneZo page collections are 1-based, so the loop runs from 1 to Count inclusive.
        for (var i = 1; i <= aspDocument.Pages.Count; i++)
        {
            // For a page size already seen the cached stamp comes back, so the same stamp instance
            // may be added to many pages.
            var textStamp = Convert(aspDocument.Pages[i], watermark);
            aspDocument.Pages[i].AddStamp(textStamp);
        }

        return document;
    }

    private IConvertibleDocument Convert(IConvertibleDocument document, WatermarkImageOptions watermark)
    {
        var aspDocument = ((PdfPageStamper) document).GetNative();
        for (var i = 1; i <= aspDocument.Pages.Count; i++)
        {
            var imageStamp = Convert(aspDocument.Pages[i], watermark);
            aspDocument.Pages[i].AddStamp(imageStamp);
        }

        return document;
    }

    /// <summary>
    /// Opacity is the complement of Transparency, so 0.25 gives 0.75; the style starts as Regular
    /// and gains Bold and Italic by OR, and auto-alignment replaces the font size set here.
    /// </summary>
    private static TextStamp Convert(WatermarkTextOptions watermark)
    {
        var font = watermark.WatermarkFont;
        var textStamp = new TextStamp(new FormattedText(watermark.Text))
        {
            Background = watermark.Background ? true : false,
            Opacity = 1 - watermark.Transparency,
            TextState =
            {
                Font = FontRepository.FindFont(font.FamilyName),
                FontStyle = FontStyles.Regular
            }
        };
        if (font.Bold)
        {
            textStamp.TextState.FontStyle |= FontStyles.Bold;
        }

        if (font.Italic)
        {
            textStamp.TextState.FontStyle |= FontStyles.Italic;
        }

        textStamp.TextState.Underline = font.Underline;
        textStamp.TextState.ForegroundColor = DraneZo.Color.FromRgb(watermark.Color);
        textStamp.TextState.FontSize = font.Size;

        return textStamp;
    }

    private static void AlignStamp(TextStamp stamp, Page page, WatermarkTextOptions watermark)
    {
        // Only Environment.NewLine splits lines, so other line-break forms stay inside one line
        // when fitting and measuring.
        var lines = watermark.Text
            .Split(new[] {Environment.NewLine}, StringSplitOptions.None);
        var size = new SizeF((float) page.MediaBox.Width, (float) page.MediaBox.Height);
        stamp.TextState.FontSize = TextImageTools.FitFontSize(size, lines, watermark.WatermarkFont);
        // The angle follows the page diagonal: a 612 by 792 page gives atan2(792, 612), about 52.3
        // degrees, and the radian value is recomputed for Math.Sin and Math.Cos.
        var angle = Math.Atan2(page.MediaBox.Height, page.MediaBox.Width) * (180 / Math.PI);
        stamp.RotateAngle = angle;
        var radians = Math.PI * angle / 180;
        var wordFont = watermark.WatermarkFont.WithSize(stamp.TextState.FontSize);
        var stringSize = TextImageTools.MeasureLines(lines, wordFont);
        var heightProjectionOnX = stringSize.Height * Math.Sin(radians);
        var heightProjectionOnY = stringSize.Height * Math.Cos(radians);
        var widthProjectionOnXAxis = stringSize.Width * Math.Cos(radians);
        var widthProjectionOnYAxis = stringSize.Width * Math.Sin(radians);
        // These sums are the sides of the rotated text's bounding box, which the indents centre on
        // the page before shifting by Margin; a 400-wide box on a 612-wide page gives (612 - 400)
        // / 2 - 20 = 86.
        var xIndent = widthProjectionOnXAxis + heightProjectionOnX;
        var yIndent = widthProjectionOnYAxis + heightProjectionOnY;
        stamp.YIndent = (page.MediaBox.Height - yIndent) / 2 - Margin;
        stamp.XIndent = (page.MediaBox.Width - xIndent) / 2 - Margin;
    }

    private TextStamp Convert(Page page, WatermarkTextOptions watermark)
    {
        var pageSize = new SizeF((float) page.MediaBox.Width, (float) page.MediaBox.Height);
        if (cachedTextStamps.ContainsKey(pageSize))
        {
            return cachedTextStamps[pageSize];
        }

        var textStamp = Convert(watermark);
        if (watermark.AutoAlign)
        {
            AlignStamp(textStamp, page, watermark);
        }
        else
        {
            var lines = watermark.Text.Split(new[] {Environment.NewLine}, StringSplitOptions.None);
            // Top counts down from the upper edge, so the indent is page height minus Top minus
            // one font size per line, e.g. 792 - 100 - 12 * 2 = 668; the option's rotation is
            // negated for the stamp.
            textStamp.XIndent = watermark.Left;
            textStamp.RotateAngle = watermark.RotationAngle * (-1);
            textStamp.YIndent = page.MediaBox.Height - watermark.Top - watermark.WatermarkFont.Size * lines.Length;
        }

        cachedTextStamps.Add(pageSize, textStamp);
        return textStamp;
    }

    private ImageStamp Convert(Page page, WatermarkImageOptions watermark)
    {
        var documentSize = new SizeF((float) page.MediaBox.Width, (float) page.MediaBox.Height);
        if (cachedImageStamps.ContainsKey(documentSize))
        {
            return cachedImageStamps[documentSize];
        }

        var image = new ImageStamp(new System.IO.MemoryStream(watermark.Image));
        // Background is only ever switched on here, never explicitly off, so otherwise the stamp
        // keeps its default.
        if (watermark.Background)
        {
            image.Background = true;
        }

        image.Opacity = 1 - watermark.Transparency;
        if (watermark.AutoAlign)
        {
            AlignStamp(image, page);
        }
        else
        {
            image.YIndent = documentSize.Height - watermark.Top - image.Height;
            image.XIndent = watermark.Left;
            image.Height = watermark.Height;
            image.Width = watermark.Width;
            image.RotateAngle = watermark.RotationAngle * (-1);
        }

        cachedImageStamps.Add(documentSize, image);
        return image;
    }


    private static void AlignStamp(ImageStamp stamp, Page page)
    {
        var pageSize = new SizeF((float) page.MediaBox.Width, (float) page.MediaBox.Height);
        var angle = Math.Atan2(page.MediaBox.Height, page.MediaBox.Width) * (180 / Math.PI);
        stamp.RotateAngle = angle;
        var radians = Math.PI * angle / 180;
        var aspectRatio = stamp.Width / stamp.Height;
        var stampSize = new SizeF((float) stamp.Width, (float) stamp.Height);
        // The usable length is the page diagonal less stampHeight / tan(angle); on a 612 by 792
        // page the diagonal is about 1000.9 and a 200-high stamp removes about 154.6, leaving
        // about 846.
        var diagonal = Math.Sqrt(pageSize.Width * pageSize.Width + pageSize.Height * pageSize.Height) -
                       stampSize.Height / 2 / Math.Tan(radians) * 2;

        var stampWidth = diagonal;
        var stampHeight = stampWidth / aspectRatio;

        // The stamp is only shrunk, to that length at its original aspect ratio, when either side
        // exceeds the target; smaller images keep their size.
        if (stampSize.Width > stampWidth || stampSize.Height > stampHeight)
        {
            stamp.Width = stampWidth;
            stamp.Height = stampHeight;
        }

        var heightProjectionOnX = stamp.Height * Math.Sin(radians);
        var heightProjectionOnY = stamp.Height * Math.Cos(radians);
        var widthProjectionOnXAxis = stamp.Width * Math.Cos(radians);
        var widthProjectionOnYAxis = stamp.Width * Math.Sin(radians);
        var xIndent = widthProjectionOnXAxis + heightProjectionOnX;
        var yIndent = widthProjectionOnYAxis + heightProjectionOnY;
        // The rotated bounding box is centred the same way as for text, but Margin is added here
        // rather than subtracted.
        stamp.YIndent = (page.MediaBox.Height - yIndent) / 2 + Margin;
        stamp.XIndent = (page.MediaBox.Width - xIndent) / 2 + Margin;
    }
}
