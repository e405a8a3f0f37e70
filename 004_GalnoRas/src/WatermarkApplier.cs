/// <summary>
/// Adds a text or image watermark to Word documents during conversion. Process chooses the path
/// from the options and builds one shape, sized either from explicit options or by fitting it to
/// the first page. InsertWatermark then puts a copy into the HeaderPrimary, HeaderFirst and
/// HeaderEven headers of every section and sets the processor's processed flag. Each path refreshes
/// the page layout and returns the processor it was given. Other documents or options pass through
/// unchanged.
/// </summary>
internal sealed class WatermarkApplier : IConvertProcessor {
    private IConvertibleDocument AddTextWatermark(WordDocumentProcessor processor, GalnoRas.Conversion.Options.Convert.WatermarkTextOptions options) {
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(processor.GetDocument(), ZenbeMex.Drawing.ShapeType.TextPlainText);
        GalnoRas.Conversion.Options.Convert.Font font = GetFont(options);
        ZenbeMex.Document document = processor.GetDocument();
        shape.TextPath.Text = options.Text;
        shape.TextPath.FontFamily = font.FamilyName;
        shape.TextPath.Bold = font.Bold;
        shape.TextPath.Italic = font.Italic;
        shape.TextPath.Underline = font.Underline;
        shape.Fill.Color = options.Color;
        shape.Stroked = false;
        // A fresh GUID gives each watermark call its own shape name, and all header copies from
        // one call share that name.
        shape.Name = string.Format("WaterMark_{0}", System.Guid.NewGuid());
        shape.WrapType = ZenbeMex.Drawing.WrapType.None;
        // Opacity is the complement of transparency: a transparency of 0.3 gives an opacity of
        // 0.7.
        shape.Fill.Opacity = 1.0 - options.Transparency;
        if (options.AutoAlign) {
            // Only page one's size is used, so sections with other page sizes get a watermark
            // fitted to page one.
            System.Drawing.SizeF pageSize = new System.Drawing.SizeF(document.GetPageInfo(0).SizeInPoints.Width, document.GetPageInfo(0).SizeInPoints.Height);
            FitTextWatermark(shape, pageSize, options);
        } else {
            // In manual mode, the font size, box, position and rotation all come straight from the
            // options.
            shape.TextPath.Size = font.Size;
            shape.Width = options.Width;
            shape.Height = options.Height;
            shape.Top = options.Top;
            shape.Left = options.Left;
            shape.Rotation = options.RotationAngle;
        }
        InsertWatermark(processor, options, shape);
        processor.GetDocument().UpdatePageLayout();
        return processor;
    }
    private static void InsertWatermark(WordDocumentProcessor processor, GalnoRas.Conversion.Options.Convert.WatermarkOptions options, ZenbeMex.Drawing.Shape shape) {
        // Background watermarks get ZOrder 0; otherwise the shape keeps its default ordering.
        if (options.Background) {
            shape.ZOrder = 0;
        }
        // The shape sits in one template paragraph that is never inserted itself. Each header
        // receives a deep clone, so sections do not share nodes.
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(processor.GetDocument());
        paragraph.AppendChild(shape);
        foreach (ZenbeMex.Section section in processor.GetDocument().Sections) {
            AddToHeaderFooter(paragraph, section, ZenbeMex.HeaderFooterType.HeaderPrimary);
            AddToHeaderFooter(paragraph, section, ZenbeMex.HeaderFooterType.HeaderFirst);
            AddToHeaderFooter(paragraph, section, ZenbeMex.HeaderFooterType.HeaderEven);
        }
        processor.SetProcessedFlag(true);
    }
    private static IConvertibleDocument AddImageWatermark(WordDocumentProcessor processor, GalnoRas.Conversion.Options.Convert.WatermarkImageOptions options) {
        ZenbeMex.Document document = processor.GetDocument();
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(processor.GetDocument(), ZenbeMex.Drawing.ShapeType.Image);
        byte[] image = options.Image;
        // FadeImage bakes transparency into the image bytes. Unlike the text path, no fill opacity
        // is set on this shape.
        image = TextImageTools.FadeImage(image, (float)options.Transparency);
        shape.ImageData.ImageBytes = image;
        shape.Name = string.Format("WaterMark_{0}", System.Guid.NewGuid());
        if (options.AutoAlign) {
            System.Drawing.SizeF pageSize = new System.Drawing.SizeF(document.GetPageInfo(0).SizeInPoints.Width, document.GetPageInfo(0).SizeInPoints.Height);
            FitImageWatermark(shape, pageSize);
        } else {
            shape.Width = options.Width;
            shape.Height = options.Height;
            shape.Top = options.Top;
            shape.Left = options.Left;
            shape.Rotation = options.RotationAngle;
        }
        InsertWatermark(processor, options, shape);
        processor.GetDocument().UpdatePageLayout();
        return processor;
    }
    private static void AddToHeaderFooter(ZenbeMex.Paragraph paragraph, ZenbeMex.Section section, ZenbeMex.HeaderFooterType type) {
        ZenbeMex.HeaderFooter headerFooter = section.HeadersFooters[type];
        // A missing header of the requested type is created and added, so every section ends up
        // with all three types. Existing header content is kept, and the watermark paragraph is
        // appended after it.
        if (headerFooter == null) {
            headerFooter = new ZenbeMex.HeaderFooter(section.Document, type);
            section.HeadersFooters.Add(headerFooter);
        }
        headerFooter.AppendChild(paragraph.Clone(true));
    }
    private static GalnoRas.Conversion.Options.Convert.Font GetFont(GalnoRas.Conversion.Options.Convert.WatermarkTextOptions options) {
        // Without a configured font, Font.CreateDefault supplies one for both the manual and the
        // fitting paths.
        return options.WatermarkFont ?? GalnoRas.Conversion.Options.Convert.Font.CreateDefault();
    }
    private static void FitTextWatermark(ZenbeMex.Drawing.Shape shape, System.Drawing.SizeF pageSize, GalnoRas.Conversion.Options.Convert.WatermarkTextOptions options) {
        // Lines are split only on Environment.NewLine, so on a platform whose newline is CR LF,
        // text with bare line feeds counts as a single line.
        string[] lines = options.Text.Split(new string[]{System.Environment.NewLine}, System.StringSplitOptions.None);
        GalnoRas.Conversion.Options.Convert.Font font = GetFont(options);
        // Fitting works in pixels. The page is converted from points, the font size is fitted to
        // it, and the measured text box is converted back to points for the shape.
        System.Drawing.SizeF pagePixels = new System.Drawing.SizeF((float)ZenbeMex.ConvertUtil.PointToPixel(pageSize.Width), (float)ZenbeMex.ConvertUtil.PointToPixel(pageSize.Height));
        float fontSize = TextImageTools.FitFontSize(pagePixels, lines, font);
        shape.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Margin;
        shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Margin;
        shape.VerticalAlignment = ZenbeMex.Drawing.VerticalAlignment.Center;
        shape.HorizontalAlignment = ZenbeMex.Drawing.HorizontalAlignment.Center;
        // The rotation follows the page diagonal, and 57.29577951308232 is 180/π, which converts
        // radians to degrees. For a 794×1123-pixel page, atan2(1123, 794) is about 54.7°, so the
        // rotation becomes about −54.7°.
        double angle = System.Math.Atan2(pagePixels.Height, pagePixels.Width) * 57.29577951308232;
        shape.Rotation = angle * -1.0;
        GalnoRas.Conversion.Options.Convert.Font sizedFont = font.WithSize(fontSize);
        System.Drawing.SizeF textPixels = TextImageTools.MeasureLines(lines, sizedFont);
        System.Drawing.SizeF textPoints = new System.Drawing.SizeF((float)ZenbeMex.ConvertUtil.PixelToPoint(textPixels.Width), (float)ZenbeMex.ConvertUtil.PixelToPoint(textPixels.Height));
        shape.Width = textPoints.Width;
        shape.Height = textPoints.Height;
    }
    private static void FitImageWatermark(ZenbeMex.Drawing.Shape shape, System.Drawing.SizeF pageSize) {
        System.Drawing.SizeF pagePixels = new System.Drawing.SizeF((float)ZenbeMex.ConvertUtil.PointToPixel(pageSize.Width), (float)ZenbeMex.ConvertUtil.PointToPixel(pageSize.Height));
        double maxWidth;
        double angle = System.Math.Atan2(pagePixels.Height, pagePixels.Width) * 57.29577951308232;
        // This converts the atan2 angle back to radians for the tangent below.
        double radians = 3.141592653589793 * angle / 180.0;
        shape.Rotation = angle * -1.0;
        System.Drawing.SizeF imageSize = new System.Drawing.SizeF((float)shape.ImageData.ImageSize.WidthPixels, (float)shape.ImageData.ImageSize.HeightPixels);
        float aspectRatio = imageSize.Width / imageSize.Height;
        // The width limit is the page diagonal minus the image height divided by tan(angle). For a
        // 794×1123-pixel page, the diagonal is about 1375 and tan is about 1.414. A 400×200 image
        // then gives a width limit of 1375 − 141 ≈ 1234 and a height limit of 1234 / 2 ≈ 617, so
        // it keeps its own size.
        maxWidth = System.Math.Sqrt((double)(pagePixels.Width * pagePixels.Width + pagePixels.Height * pagePixels.Height)) - imageSize.Height / 2.0 / System.Math.Tan(radians) * 2.0;
        double maxHeight = maxWidth / aspectRatio;
        // If either side exceeds its limit, both are set to the limits, which share the image's
        // aspect ratio. Otherwise the native pixel size is used, converted to points.
        if (imageSize.Width > maxWidth || imageSize.Height > maxHeight) {
            shape.Width = ZenbeMex.ConvertUtil.PixelToPoint((float)maxWidth);
            shape.Height = ZenbeMex.ConvertUtil.PixelToPoint((float)maxHeight);
        } else {
            shape.Width = ZenbeMex.ConvertUtil.PixelToPoint(imageSize.Width);
            shape.Height = ZenbeMex.ConvertUtil.PixelToPoint(imageSize.Height);
        }
        shape.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Margin;
        shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Margin;
        shape.VerticalAlignment = ZenbeMex.Drawing.VerticalAlignment.Center;
        shape.HorizontalAlignment = ZenbeMex.Drawing.HorizontalAlignment.Center;
    }
    public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options, System.Threading.CancellationToken cancellationToken = default) {
        GalnoRas.Conversion.Options.Convert.IWatermarkedQuavaLioptions watermarkedOptions = options as GalnoRas.Conversion.Options.Convert.IWatermarkedQuavaLioptions;
        if (watermarkedOptions == null) {
            return document;
        }
        if (document is WordDocumentProcessor) {
            WordDocumentProcessor processor = document as WordDocumentProcessor;
            GalnoRas.Conversion.Options.Convert.WatermarkTextOptions textOptions = watermarkedOptions.Watermark as GalnoRas.Conversion.Options.Convert.WatermarkTextOptions;
            // Text options are checked before image options. A watermark of neither kind leaves
            // the document unchanged.
            if (textOptions != null) {
                return this.AddTextWatermark(processor, textOptions);
            }
            GalnoRas.Conversion.Options.Convert.WatermarkImageOptions imageOptions = watermarkedOptions.Watermark as GalnoRas.Conversion.Options.Convert.WatermarkImageOptions;
            if (imageOptions != null) {
                return AddImageWatermark(processor, imageOptions);
            }
        }
        return document;
    }
}
