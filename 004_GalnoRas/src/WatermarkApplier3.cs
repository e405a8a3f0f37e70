/*
 * Adds a text or image watermark to every page of a diagram document through Aspose.Diagram.
 * Process picks the path from the watermark options. The text path first makes sure a master named
 * "Square" exists, because each text shape is created from it. Each path either places one shape
 * per page from the options' position, size and rotation, or, with AutoAlign, fits the content to
 * the page and rotates it along the page diagonal, centred. If Background is set, each shape is
 * then sent backward.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Aspose.Diagram;
using GalnoRas.Conversion.Options.Convert;
using Font = GalnoRas.Conversion.Options.Convert.Font;
using SizeF = System.Drawing.SizeF;

internal sealed class WatermarkApplier3 : IConvertProcessor
{
    private const int Margin = 20;

    /// <summary>
    /// Falls back to Font.CreateDefault() when no watermark font is set.
    /// </summary>
    private static Font GetFont(WatermarkTextOptions options)
    {
        Font wm = options.WatermarkFont;
        return wm ?? Font.CreateDefault();
    }

    private static IConvertibleDocument ApplyTextWatermark(DiagramDocumentInfoLoader vsdx, WatermarkTextOptions options)
    {
        // Added once per document, before the page loop, because the AddShape calls with "Square"
        // below rely on the master existing.
        if (!vsdx.brsy().Masters.IsExist("Square"))
        {
            using (Stream masterStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GalnoRas.Conversion.Resources.Square.vss"))
            {
                vsdx.brsy().AddMaster(masterStream, "Square");
            }
        }

        foreach (Page page in vsdx.brsy().Pages)
        {
            if (options.AutoAlign)
            {
                ApplyAutoAlignedText(page, options);
                continue;
            }

            ApplyTextOnPage(page, options);
        }

        return vsdx;
    }

    private static void ApplyTextOnPage(Page page, WatermarkTextOptions options)
    {
        Font font = GetFont(options);
        // Option values are divided by 96 to get page units, so Left 192 gives 2.
        double x = options.Left / 96.0;
        // Top is counted from the page top, so it is flipped: page height 11, Top 96 and Height
        // 192 give y = 11 - 1 - 2 = 8.
        double y = page.PageSheet.PageProps.PageHeight.Value - (options.Top / 96.0) - (options.Height / 96.0);
        Shape shape = page.Shapes.GetShape(page.AddShape(x, y, 0.0, 0.0, "Square"));
        // Negated and converted to radians, so a RotationAngle of 45 gives -π/4.
        shape.XForm.Angle.Value = Math.PI * (options.RotationAngle * -1.0) / 180.0;
        shape.XForm.Width.Value = options.Width / 96.0;
        shape.XForm.Height.Value = options.Height / 96.0;
        ((Collection) shape.Text.Value).Clear();
        shape.Text.Value.Add(new Txt(options.Text));
        shape.Chars.Add(new Aspose.Diagram.Char());
        // One character-format row at index 0 takes all the formatting set below.
        shape.Chars[0].IX = 0;
        // Builds #RRGGBB from the colour, so R 255, G 0, B 128 gives "#FF0080".
        string text = "#" + options.Color.R.ToString("X2") + options.Color.G.ToString("X2") + options.Color.B.ToString("X2");
        shape.Chars[0].Color.Value = text;
        shape.Chars[0].FontName.Value = font.FamilyName;
        // Font points are divided by 72, so 36 gives 0.5.
        shape.Chars[0].Size.Value = (double) (font.Size / 72f);
        StyleValue styleValue = GetStyle(font);
        shape.Chars[0].Style.Value = styleValue;
        shape.Chars[0].ColorTrans.Value = options.Transparency;
        ApplyBackground(shape, options);
    }

    private static void ApplyBackground(Shape shape, WatermarkOptions options)
    {
        // SendBackward runs only when Background is set; otherwise the shape stays where AddShape
        // put it.
        if (options.Background)
        {
            shape.SendBackward();
        }
    }

    private static StyleValue GetStyle(Font font)
    {
        // Flags start from Undefined and are OR-ed in, so bold plus italic gives Italic | Bold;
        // with no flags set the result stays Undefined.
        StyleValue styleValue1 = StyleValue.Undefined;
        if (font.Italic)
        {
            styleValue1 = styleValue1 | StyleValue.Italic;
        }

        if (font.Bold)
        {
            styleValue1 = styleValue1 | StyleValue.Bold;
        }

        if (font.Underline)
        {
            styleValue1 = styleValue1 | StyleValue.Underline;
        }

        return styleValue1;
    }

    private static void ApplyAutoAlignedText(Page page, WatermarkTextOptions options)
    {
        Font font = GetFont(options);
        // Fits the font to the page measured in points (page dimensions times 72), for the single
        // line of text.
        float fontSize = TextImageTools.FitFontSize(new SizeF((float) page.PageSheet.PageProps.PageWidth.Value * 72f, (float) (page.PageSheet.PageProps.PageHeight.Value * 72.0)), new string[]
        {
            options.Text
        }, font);
        // Angle of the page diagonal. The degree round trip cancels out, leaving atan2(height,
        // width) in radians, about 52.3° on an 8.5 by 11 page.
        double degrees = (Math.Atan2(page.PageSheet.PageProps.PageHeight.Value, page.PageSheet.PageProps.PageWidth.Value) / Math.PI) * 180.0;
        double angle = Math.PI * degrees / 180.0;
        Font sizedFont = font.WithSize(fontSize);
        SizeF sizeF = TextImageTools.MeasureTextSize(options.Text, sizedFont);
        double heightSin = sizeF.Height * Math.Sin(angle);
        double heightCos = sizeF.Height * Math.Cos(angle);
        double widthCos = sizeF.Width * Math.Cos(angle);
        double widthSin = sizeF.Width * Math.Sin(angle);
        // Bounding box of the rotated text, width·cos + height·sin by width·sin + height·cos,
        // converted from points by dividing by 72.
        double boundsWidth = (widthCos + heightSin) / 72.0;
        double boundsHeight = (widthSin + heightCos) / 72.0;
        // Centres the rotated box on the page, then shifts x by height·sin and moves y down by
        // half of height·cos, all in page units.
        double x = ((page.PageSheet.PageProps.PageWidth.Value - boundsWidth) / 2.0) + (heightSin / 72.0);
        double y = ((page.PageSheet.PageProps.PageHeight.Value - boundsHeight) / 2.0) - (heightCos / 2.0 / 72.0);
        Shape shape = page.Shapes.GetShape(page.AddShape(x, y, 0.0, 0.0, "Square"));
        shape.SetAngle(angle);
        // The shape is the measured text plus 20 points in each dimension, divided by 72.
        shape.XForm.Width.Value = ((sizeF.Width + 20f) / 72f);
        shape.XForm.Height.Value = ((sizeF.Height + 20f) / 72.0);
        ((Collection) shape.Text.Value).Clear();
        shape.Text.Value.Add(new Txt(options.Text));
        shape.Chars.Add(new Aspose.Diagram.Char());
        shape.Chars[0].IX = 0;
        string text = "#" + options.Color.R.ToString("X2") + options.Color.G.ToString("X2") + options.Color.B.ToString("X2");
        shape.Chars[0].Color.Value = text;
        // The font name comes from the original font, while the size below is the fitted one.
        shape.Chars[0].FontName.Value = font.FamilyName;
        shape.Chars[0].Size.Value = fontSize / 72.0;
        StyleValue styleValue = GetStyle(font);
        shape.Chars[0].Style.Value = styleValue;
        shape.Chars[0].ColorTrans.Value = options.Transparency;
        ApplyBackground(shape, options);
    }

    private static IConvertibleDocument ApplyAutoAlignedImage(DiagramDocumentInfoLoader vsdx, WatermarkImageOptions options)
    {
        foreach (Page page in vsdx.brsy().Pages)
        {
            SizeF pageSize = new SizeF((float) page.PageSheet.PageProps.PageWidth.Value * 72f, (float) (page.PageSheet.PageProps.PageHeight.Value * 72.0));
            byte[] buffer = options.Image;
            // Faded again for each page, starting from the original bytes.
            buffer = TextImageTools.FadeImage(buffer, (float) options.Transparency);
            double degrees = (Math.Atan2(page.PageSheet.PageProps.PageHeight.Value, page.PageSheet.PageProps.PageWidth.Value) / Math.PI) * 180.0;
            double angle = (Math.PI * degrees) / 180.0;
            SizeF imageSize = TextImageTools.GetImageSize(buffer);
            float ratio = imageSize.Width / imageSize.Height;
            // Width cap: the page diagonal, minus the room the image height needs at this angle,
            // minus 100. A 612 by 792 point page with a 200-high image gives about 1000.9 - 154.5
            // - 100 ≈ 746.4.
            double maxWidth = Math.Sqrt((double) (pageSize.Width * pageSize.Width + pageSize.Height * pageSize.Height)) - (((imageSize.Height / 2f) / Math.Tan(angle)) * 2.0) - 100.0;
            if (imageSize.Width > maxWidth)
            {
                // Shrinks the image to the cap while keeping its aspect ratio, then reads the size
                // again from the new bytes.
                buffer = ResizeImage(buffer, (int) maxWidth, (int) (maxWidth / ratio));
                imageSize = TextImageTools.GetImageSize(buffer);
            }

            double heightSin = imageSize.Height * Math.Sin(angle);
            double heightCos = imageSize.Height * Math.Cos(angle);
            double widthCos = imageSize.Width * Math.Cos(angle);
            double widthSin = imageSize.Width * Math.Sin(angle);
            double boundsWidth = (widthCos + heightSin) / 72.0;
            double boundsHeight = (widthSin + heightCos) / 72.0;
            double x = ((page.PageSheet.PageProps.PageWidth.Value - boundsWidth) / 2.0) + (heightSin / 72.0);
            double y = ((page.PageSheet.PageProps.PageHeight.Value - boundsHeight) / 2.0) - (heightCos / 2.0 / 72.0);
            long shapeId;
            using (Stream stream = new MemoryStream(buffer))
            {
                // Position uses the same rotated-box centring as the auto-aligned text, and the
                // image size in points is divided by 72.
                shapeId = page.AddShape(x, y, imageSize.Width / 72.0, imageSize.Height / 72.0, stream);
            }

            Shape shape = page.Shapes.GetShape(shapeId);
            shape.SetAngle(angle);
            ApplyBackground(shape, options);
        }

        return vsdx;
    }

    private IConvertibleDocument ApplyImageWatermark(DiagramDocumentInfoLoader vsdx, WatermarkImageOptions options)
    {
        if (options.AutoAlign)
        {
            return ApplyAutoAlignedImage(vsdx, options);
        }

        double width = options.Width / 96.0;
        double height = options.Height / 96.0;
        // One faded stream serves every page and is disposed after the loop.
        Stream stream = new MemoryStream(TextImageTools.FadeImage(options.Image, (float) options.Transparency));
        foreach (Page current in vsdx.brsy().Pages)
        {
            double x = options.Left / 96.0;
            double y = current.PageSheet.PageProps.PageHeight.Value - (options.Top / 96.0) - (options.Height / 96.0);
            // Rewound before each AddShape so that every page reads the image from its start.
            stream.Position = 0L;
            Shape shape = current.Shapes.GetShape(current.AddShape(x, y, width, height, stream));
            shape.SetAngle(Math.PI * (options.RotationAngle * -1.0) / 180.0);
            ApplyBackground(shape, options);
        }

        stream.Dispose();
        return vsdx;
    }

    private static byte[] ResizeImage(byte[] data, double width, double height)
    {
        using (Stream input = new MemoryStream(data))
        {
            using (SelneNo.Image image = LoaderFactory2.LoadImage(input))
            {
                image.Resize((int) width, (int) height, SelneNo.ResizeType.HighQualityResample);
                using (MemoryStream output = new MemoryStream())
                {
                    image.Save(output);
                    return StreamExtensions.ToByteArray(output);
                }
            }
        }
    }

    public IConvertibleDocument Process(IConvertibleDocument input, QuavaLioptions defaultquavalioptions, CancellationToken cancellationToken = default(CancellationToken))
    {
        DiagramDocumentInfoLoader document = input as DiagramDocumentInfoLoader;
        IWatermarkedQuavaLioptions watermarked = defaultquavalioptions as IWatermarkedQuavaLioptions;
        if (document == null || watermarked == null)
        {
            // If the input is not a DiagramDocumentInfoLoader, this returns null rather than the
            // input. If only the options lack the watermark interface, the document comes back
            // unchanged.
            return document;
        }

        // Text options are tested first; any other watermark type leaves the input untouched.
        if (watermarked.Watermark is WatermarkTextOptions watermark)
        {
            return ApplyTextWatermark(document, watermark);
        }

        if (watermarked.Watermark is WatermarkImageOptions options)
        {
            return this.ApplyImageWatermark(document, options);
        }

        return input;
    }
}
