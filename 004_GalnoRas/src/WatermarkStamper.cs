/*
 * Stamps a text watermark onto every page of a PDF document through a file stamp facade. For each
 * page it takes the upright width and height and picks a font size that fits them, caching the
 * result per size pair. It then places the text at one of six edge positions or along the diagonal
 * and sets the rotation, an opacity taken from the colour's alpha, and the page number. The font
 * size is found by growing it in steps of 0.1 until the text stops fitting.
 */
using System;
using System.Collections.Generic;

using DraneZo;
using DraneZo.Facades;

using GalnoRas.Viewer.Exceptions;

using Rotation = DraneZo.Rotation;
using FormattedText = DraneZo.Facades.FormattedText;
using Color = System.Drawing.Color;
using Stamp = DraneZo.Facades.Stamp;
using Watermark = GalnoRas.Viewer.Options.Watermark;
using Position = GalnoRas.Viewer.Options.Position;

internal sealed partial class WatermarkStamper : IPageReorderer
{
    private readonly Watermark Watermark;

    /// <summary>
    /// Measured layouts are cached under keys such as "612x792", so pages of the same size share a
    /// single font-size search.
    /// </summary>
    private readonly Dictionary<string, TextLayout> images = new Dictionary<string, TextLayout>();

    /// <summary>
    /// Initializes a new instance of the <see cref="WatermarkStamper"/> class.
    /// </summary>
    /// <param name="watermark">The watermark.</param>
    public WatermarkStamper(Watermark watermark)
    {
        Watermark = watermark;
    }

    /// <summary>
    /// Gets watermark options.
    /// </summary>
    /// <returns>Returns watermark options.</returns>
    private Watermark GetWatermark()
    {
        return Watermark;
    }

    /// <summary>
    /// Stamps the watermark on every page of a PDF document.
    /// </summary>
    /// <param name="pages">The indexes of pages to use.</param>
    /// <param name="document">The PDF document.</param>
    public void OptimizeDocument(int[] pages, Document document)
    {
        // A single stamp facade collects the stamp of every page.
        PdfFileStamp pdfFileStamp = new PdfFileStamp(document);

        // DraneZo page collections are 1-based, so the loop runs from 1 to Count inclusive.
        for (int p = 1; p <= document.Pages.Count; p++)
        {
            Page page = document.Pages[p];
            ApplyToPage(page, pdfFileStamp);
            // The page's memory is freed right after its stamp has been added.
            page.FreeMemory();
        }
    }
    
    private void ApplyToPage(Page page, PdfFileStamp pdfFileStamp)
    {
        // determine page sizes
        int pageWidth, pageHeight;
        // At 90 or 270 degrees, width and height swap, so a 612x792 rectangle is treated as 792
        // wide and 612 high. The int casts truncate any fractions.
        if (page.Rotate == Rotation.on90 || page.Rotate == Rotation.on270)
        {
            pageWidth = (int)page.Rect.Height;
            pageHeight = (int)page.Rect.Width;
        }
        else
        {
            pageWidth = (int)page.Rect.Width;
            pageHeight = (int)page.Rect.Height;
        }

        // determine watermark image
        TextLayout image = GetImageMetadata(pageWidth, pageHeight);
        // The position depends on the measured text size, so the layout has to be computed first.
        Origin2 position = GetWatermarkPosition(pageWidth, pageHeight, image.GetWidth(), image.GetHeight());
        Stamp stamp = new Stamp();

        // determine watermark rotation
        if (GetWatermark().Position == Position.Diagonal)
        {
            // Only diagonal placement sets a rotation, and all other positions keep the stamp's
            // default.
            stamp.Rotation = GetWatermarkRotation(pageWidth, pageHeight);
        }

        // apply other settings
        stamp.SetOrigin((float)position.GetX(), (float)position.GetY());
        // An alpha of 0 to 255 maps to an opacity of 0 to 1, so alpha 128 gives about 0.502.
        stamp.Opacity = (float)(GetWatermarkColor().A / 255.0);
        stamp.BlendingSpace = BlendingColorSpace.DeviceCMYK;
        stamp.PageNumber = page.Number;
        // The text is rebuilt at the cached font size so that the stamp matches the measured
        // layout.
        stamp.BindLogo(FormattedFontText(image.GetFontSize()));
        pdfFileStamp.AddStamp(stamp);
    }

    private TextLayout GetImageMetadata(int pageWidth, int pageHeight)
    {
        // The key uses the truncated integer sizes, so pages that differ only in fractions share
        // one entry.
        string key = pageWidth.ToString() + "x" + pageHeight.ToString();
        if (images.ContainsKey(key))
        {
            return images[key];
        }

        // Only the fitted case uses this width and the full page height, while the diagonal search
        // measures against the page itself.
        int width = GetWatermarkWidth(pageWidth, pageHeight);
        int height = pageHeight;
        TextLayout image = GetWatermark().Position == Position.Diagonal ? GetDiagonalImageMetadata(pageWidth, pageHeight) : GetFittedImageMetadata(width, height);
        images[key] = image;
        return image;
    }

    private TextLayout GetDiagonalImageMetadata(int pageWidth, int pageHeight)
    {
        float fontSize = 0.1f;

        // If Hypotenuse returns 500 for a 300x400 page, then cos is 0.6, sin is 0.8 and tan is
        // about 1.333.
        double diagonal = GeometryMath.Hypotenuse(pageWidth, pageHeight);
        double cos = pageWidth / diagonal;
        double angle = Math.Acos(cos);
        double tan = Math.Tan(angle);

        double sin = Math.Sin(angle);

        bool fits;
        do
        {
            FormattedText text = FormattedFontText(fontSize);

            double watermarkHeight = text.TextHeight;
            double watermarkWidth = cos * watermarkHeight;

            double tail = GeometryMath.AbsDifferenceRoot(watermarkHeight, watermarkWidth) * tan;
            double diagWatermarkHeight = watermarkWidth + tail;
            double diagProjWm = (pageHeight - watermarkHeight) / sin;

            // The text must be shorter than 90% of the diagonal, lower than the slanted height,
            // shorter than the diagonal span left after its own height, and lower than the page.
            fits = text.TextWidth < diagonal * 0.9
                && text.TextHeight < diagWatermarkHeight
                && text.TextWidth < diagProjWm
                && text.TextHeight < pageHeight;
            // The size is raised after every test, so when the loop ends it is two steps past the
            // last size that fit.
            fontSize += 0.1f;
        }
        while (fits);

        // Stepping back 0.2 returns to the last size that fit. The result is clamped to 0.1 when
        // even the first size failed, as in 0.1 failing, then 0.2, then 0.0 clamped back to 0.1.
        fontSize -= 0.2f;
        if (fontSize < 0.1f)
        {
            fontSize = 0.1f;
        }


        // A positive relative size scales the found size, so a RelativeSize of 50 halves it.
        double imageSizeCorrection = GetSizeRatio();
        if (imageSizeCorrection > 0)
        {
            fontSize = (float)(fontSize * imageSizeCorrection);
        }

        TextLayout image = new TextLayout();
        // Width and height are measured again at the final scaled size rather than taken from the
        // loop.
        FormattedText text1 = FormattedFontText(fontSize);


        image.SetWidth(text1.TextWidth);
        image.SetHeight(text1.TextHeight);
        image.SetFontSize(fontSize);
        return image;
    }

    private TextLayout GetFittedImageMetadata(int width, int height)
    {
        float fontSize = 0.1f;

        TextLayout image = new TextLayout();

        // The font grows from 0.1 while the text fits strictly inside width by height, and the
        // last measurement that fit is kept.
        while (true)
        {
            FormattedText formattedText = FormattedFontText(fontSize);
            if (formattedText.TextWidth < width && formattedText.TextHeight < height)
            {
                image.SetWidth(formattedText.TextWidth);
                image.SetHeight(formattedText.TextHeight);
                image.SetFontSize(fontSize);
                fontSize += 0.1f;
            }
            else
            {
                return image;
            }
        }
    }

    private Origin2 GetWatermarkPosition(int pageWidth, int pageHeight, float watermarkImageWidth, float watermarkImageHeight)
    {
        // Both halves use integer division, so a width of 595 and an image width of 200.7 give 297
        // - 100 = 197.
        double xCenter = pageWidth / 2 - (int)watermarkImageWidth / 2;
        double xRight = pageWidth - watermarkImageWidth;
        // The top positions share this y and the bottom positions use 0, so a height of 792 and an
        // image height of 40 give 753.
        double yBottom = pageHeight - watermarkImageHeight + 1;

        switch (GetWatermark().Position)
        {
            case GalnoRas.Viewer.Options.Position.TopLeft:
                return new Origin2(0, yBottom);
            case GalnoRas.Viewer.Options.Position.TopCenter:
                return new Origin2(xCenter, yBottom);
            case GalnoRas.Viewer.Options.Position.TopRight:
                return new Origin2(xRight, yBottom);
            case GalnoRas.Viewer.Options.Position.BottomLeft:
                return new Origin2(0, 0);
            case GalnoRas.Viewer.Options.Position.BottomCenter:
                return new Origin2(xCenter, 0);
            case GalnoRas.Viewer.Options.Position.BottomRight:
                return new Origin2(xRight, 0);
            case GalnoRas.Viewer.Options.Position.Diagonal:
                return GetDiagonalWatermarkPosition(pageWidth, pageHeight, watermarkImageWidth, watermarkImageHeight);
            default:
                // Any position other than the seven handled values throws
                // InvalidOperationException.
                throw new InvalidOperationException();
        }
    }

    private Origin2 GetDiagonalWatermarkPosition(int pageWidth, int pageHeight, float watermarkImageWidth, float watermarkImageHeight)
    {
        double imageSizeCorrection = GetSizeRatio();
        // The centring offset applies only when the relative size is above 0% and at most 95%, and
        // otherwise the text starts at the origin.
        if (imageSizeCorrection > 0 && imageSizeCorrection <= 0.95)
        {
            double diagonal = GeometryMath.Hypotenuse(pageWidth, pageHeight);
            double watermarkDiagonal = GeometryMath.Hypotenuse(watermarkImageWidth, watermarkImageHeight);
            double x = pageWidth / diagonal;
            double y = pageHeight / diagonal;

            double height = watermarkImageHeight;
            double xShift = x * height;
            double yShift = y * height;
            // The overlap reduces to x*y*height, so a 300x400 page (x 0.6, y 0.8) with height 50
            // gives shifts of 30 and 40 and an overlap of 24.
            double overlap = xShift * yShift / height;
            // Half of the diagonal left over after the text diagonal and the overlap becomes the
            // offset. With a diagonal of 500, a text diagonal of about 206.2 and an overlap of 24,
            // the offset is about 134.9, split into about 80.9 on x and 107.9 on y.
            double offset = (diagonal - (watermarkDiagonal + overlap)) / 2;

            double xCatet = x * offset;
            double yCatet = y * offset;

            return new Origin2(xCatet, yCatet);
        }
        else
        {
            return new Origin2(0, 0);
        }
    }

    private float GetWatermarkRotation(int pageWidth, int pageHeight)
    {
        // The caller only asks for a rotation on diagonal placement, and any other position
        // returns 0.
        switch (GetWatermark().Position)
        {
            case GalnoRas.Viewer.Options.Position.Diagonal:
                return (float)GeometryMath.Atan2Degrees(pageHeight, pageWidth);
            default:
                return 0;
        }
    }

    private int GetWatermarkWidth(int pageWidth, int pageHeight)
    {
        // Diagonal placement is bounded by the shorter side, so 595x842 gives 595, which a
        // RelativeSize of 50 reduces to 297.
        int width = GetWatermark().Position == GalnoRas.Viewer.Options.Position.Diagonal ? Math.Min(pageWidth, pageHeight) : pageWidth;
        double sizeRatio = GetSizeRatio();
        if (sizeRatio > 0)
        {
            width = (int)(width * sizeRatio);
        }

        return width;
    }

    private double GetSizeRatio()
    {
        // RelativeSize is a percentage, so 100 gives 1.0, and callers ignore a ratio that is not
        // positive.
        return GetWatermark().Size.RelativeSize / 100d;
    }

    private System.Drawing.Color GetWatermarkColor()
    {
        return Color.FromArgb(GetWatermark().Color.AlphaByte, GetWatermark().Color.R, GetWatermark().Color.G, GetWatermark().Color.B);
    }

    private FormattedText FormattedFontText(float fontSize)
    {
        // An empty or null font name falls back to bold Times with WinAnsi encoding.
        if (string.IsNullOrEmpty(GetWatermark().FontName))
        {
            return new FormattedText(GetWatermark().Text, GetWatermarkColor(), DraneZo.Facades.FontStyle.TimesBold, DraneZo.Facades.EncodingType.Winansi, true, fontSize);
        }

        // A font that cannot be resolved surfaces here as ApplicationException and is rethrown as
        // a viewer exception that names the font.
        try
        {
            return new FormattedText(GetWatermark().Text, GetWatermarkColor(), GetWatermark().FontName, DraneZo.Facades.EncodingType.Winansi, true, fontSize);
        }
        catch (ApplicationException)
        {
            throw new GalnoRasViewerException(string.Format("Specified watermark font '{0}' not found. Please add path to the directory which contains font file(s) to FontRepository.", GetWatermark().FontName));
        }
    }

    private sealed partial class Origin2
    {
        /// <summary>
        /// The coordinates are kept as doubles and are cast to float only when they are set on the
        /// stamp.
        /// </summary>
        private double x;
        private double y;

        public Origin2(double x, double y)
        {
            SetX(x);
            SetY(y);
        }
    }

    private sealed partial class TextLayout
    {
        /// <summary>
        /// Width and height are the measured size of the text, and fontSize is the size that
        /// produced them.
        /// </summary>
        private float width;
        private float height;
        private float fontSize;
    }
}
