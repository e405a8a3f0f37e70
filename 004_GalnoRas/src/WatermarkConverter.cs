/*
 * Adds a text or image watermark to every slide of a presentation, chosen by the watermark type in
 * the conversion options. Other documents or options pass through unchanged. With AutoAlign off,
 * the watermark takes the given left, top, width, height and rotation. With it on, the watermark
 * is centred and rotated along the slide diagonal. Background moves the shape to the back of the
 * slide's shape order. The presentation is changed in place and returned.
 */
using System;
using System.Drawing;
using Aspose.Slides;
using GalnoRas.Conversion.Options.Convert;

internal sealed class WatermarkConverter : IConvertProcessor
{
    /// <summary>
    /// The text path chooses, per slide, between the diagonal auto layout and the explicit
    /// rectangle.
    /// </summary>
    private static IConvertibleDocument PaintWithImpl(PresentationConverter6 presentation, WatermarkTextOptions wo)
    {
        foreach (ISlide slide in presentation.GetPresentation().Slides)
        {
            if (wo.AutoAlign)
            {
                PaintWithImpl(slide, presentation.GetPresentation().SlideSize, wo);
                continue;
            }

            PaintWithImpl(slide, wo);
        }

        return presentation;
    }

    private static void PaintWithImpl(ISlide slide, WatermarkTextOptions wo)
    {
        var wf = GetFont(wo);
        var shape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, (float)wo.Left, (float)wo.Top, (float)wo.Width, (float)wo.Height);
        // No fill and no outline, so only the text itself shows.
        shape.FillFormat.FillType = FillType.NoFill;
        shape.LineFormat.FillFormat.FillType = FillType.NoFill;
        shape.Rotation = (float)wo.RotationAngle;
        PaintWithImpl(slide, shape, wo);
        var textFrame = shape.TextFrame;
        textFrame.Text = wo.Text;
        // Only the first portion of the first paragraph receives the font and colour.
        var portion = textFrame.Paragraphs[0].Portions[0];
        PaintWithImpl(portion, wf);
        portion.PortionFormat.FillFormat.FillType = FillType.Solid;
        // Alpha is round((1 - Transparency) * 255). Transparency 0 gives 255 (opaque), and 0.5
        // gives 127.5, which rounds to 128. Values outside 0..1 push alpha out of range, and
        // FromArgb then throws.
        portion.PortionFormat.FillFormat.SolidFillColor.Color =
            Color.FromArgb((int)Math.Round((1 - wo.Transparency) * 255), wo.Color);
    }

    private static void PaintWithImpl(IPortion portion, GalnoRas.Conversion.Options.Convert.Font wf)
    {
        portion.PortionFormat.LatinFont = new FontData(wf.FamilyName);
        portion.PortionFormat.FontHeight = wf.Size;
        portion.PortionFormat.FontBold = wf.Bold ? NullableBool.True : NullableBool.False;
        portion.PortionFormat.FontItalic = wf.Italic ? NullableBool.True : NullableBool.False;
        portion.PortionFormat.FontUnderline = wf.Underline
            ? TextUnderlineType.Single
            : TextUnderlineType.None;
    }

    private static void PaintWithImpl(ISlide slide, IAutoShape shape, WatermarkOptions wo)
    {
        if (wo.Background)
        {
            // Index 0 is the back of the shape order, so the watermark sits behind existing slide
            // content.
            slide.Shapes.Reorder(0, shape);
        }
    }

    private static void PaintWithImpl(ISlide slide, ISlideSize ss, WatermarkTextOptions wo)
    {
        var slideSize = ss.Size;
        var sectorSize = new SizeF(slideSize.Width, slideSize.Height);
        var font = GetFont(wo);
        // The font size is fitted to an area the size of the whole slide.
        var fontSize = TextImageTools.FitFontSize(sectorSize, new[] { wo.Text },
            font);

        // This is the slide diagonal's angle in degrees; for example, a 960x540 slide gives
        // atan2(540, 960), about 29.36°.
        var angle = Math.Atan2(sectorSize.Height, sectorSize.Width) * (180 / Math.PI);
        var wf = font.WithSize(fontSize);
        var fontExtentsSize = TextImageTools.MeasureTextSize(wo.Text, wf);

        // Centres the measured text on the slide; text wider than the slide gives a negative
        // offset.
        var offH = (sectorSize.Width - fontExtentsSize.Width) / 2;
        var offV = (sectorSize.Height - fontExtentsSize.Height) / 2;

        var shape = slide.Shapes.AddAutoShape(ShapeType.Rectangle, offH, offV,
            fontExtentsSize.Width + 20, fontExtentsSize.Height);

        shape.FillFormat.FillType = FillType.NoFill;
        shape.LineFormat.FillFormat.FillType = FillType.NoFill;
        // Negating the angle makes the text rise from left to right along the diagonal.
        shape.Rotation = (float)(angle * -1);

        PaintWithImpl(slide, shape, wo);

        var textFrame = shape.TextFrame;
        textFrame.Text = wo.Text;
        var portion = textFrame.Paragraphs[0].Portions[0];
        PaintWithImpl(portion, wf);
        portion.PortionFormat.FillFormat.FillType = FillType.Solid;
        portion.PortionFormat.FillFormat.SolidFillColor.Color =
            Color.FromArgb((int)Math.Round((1 - wo.Transparency) * 255), wo.Color);
    }

    /// <summary>
    /// The image is faded and added to the presentation once, and every slide's frame references
    /// that single image.
    /// </summary>
    private static IConvertibleDocument PaintWithImpl(PresentationConverter6 presentation, WatermarkImageOptions wo)
    {
        var image = wo.Image;
        image = TextImageTools.FadeImage(image, (float)wo.Transparency);

        var imageFile = presentation.GetPresentation().Images.AddImage(image);
        foreach (ISlide slide in presentation.GetPresentation().Slides)
        {
            if (wo.AutoAlign)
            {
                var effectiveImage = PaintWithImpl(slide, imageFile);

                PaintWithImpl(slide, effectiveImage, wo);
                continue;
            }

            var pictureFrame = slide.Shapes.AddPictureFrame(ShapeType.Rectangle, (float)wo.Left, (float)wo.Top, (float)wo.Width, (float)wo.Height,
                imageFile);
            pictureFrame.Rotation = (float)wo.RotationAngle;

            PaintWithImpl(slide, pictureFrame, wo);
        }

        return presentation;
    }

    private static void PaintWithImpl(ISlide slide, IPictureFrame image, WatermarkImageOptions wo)
    {
        if (wo.Background)
        {
            slide.Shapes.Reorder(0, image);
        }
    }

    /// <summary>
    /// Fits the image along the diagonal: the area width is the diagonal length minus
    /// height/tan(angle), and the height keeps the image's aspect ratio. Images already inside this
    /// area keep their size; larger ones take the area size. Then the frame is centred. Example: a
    /// 960x540 slide has a diagonal of about 1101.45 and tan 0.5625, so a 200x100 image gives an
    /// area of about 923.7x461.8. The image fits, stays 200x100, and is placed at 380, 220.
    /// </summary>
    private static IPictureFrame PaintWithImpl(ISlide slide, IPPImage imageFile)
    {

        //counting the most appropriate size
        var size = slide.Presentation.SlideSize.Size;
        var presentationAngle = Math.Atan2(size.Height, size.Width) * (180 / Math.PI);
        // Converted back to radians for Math.Tan.
        var radians = System.Math.PI * presentationAngle / 180;
        var imSize = new SizeF(imageFile.Width, imageFile.Height);
        var imageRatio = (float)imSize.Width / imSize.Height;
        var areaWidth = Math.Sqrt(size.Width * size.Width + size.Height * size.Height) -
                        imSize.Height / 2 / Math.Tan(radians) * 2;
        var areaHeight = areaWidth / imageRatio;
        double areaImageWidth, areaImageHeight;
        if (imSize.Width <= areaWidth && imSize.Height <= areaHeight)
        {
            areaImageWidth = imSize.Width;
            areaImageHeight = imSize.Height;
        }
        else
        {
            areaImageWidth = areaWidth;
            areaImageHeight = areaHeight;
        }

        var marginLeft = (float)(size.Width - areaImageWidth) / 2f;
        var marginTop = (float)(size.Height - areaImageHeight) / 2f;

        var image = slide.Shapes.AddPictureFrame(ShapeType.Rectangle, marginLeft, marginTop,
              (float)areaImageWidth, (float)areaImageHeight, imageFile);
        image.FillFormat.FillType = FillType.NoFill;
        image.LineFormat.FillFormat.FillType = FillType.NoFill;
        image.Rotation = (float)(presentationAngle * -1);
        return image;
    }

    private static GalnoRas.Conversion.Options.Convert.Font GetFont(WatermarkTextOptions wo)
    {
        return wo.WatermarkFont ?? GalnoRas.Conversion.Options.Convert.Font.CreateDefault();
    }
    public IConvertibleDocument Process(IConvertibleDocument file, QuavaLioptions quavaLiopts, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
    {
        // Watermarks are only drawn when both type tests succeed and the watermark is text or
        // image; otherwise the input file is returned unchanged.
        if (file is PresentationConverter6 pptx && quavaLiopts is IWatermarkedQuavaLioptions watermarked)
        {
            switch (watermarked.Watermark)
            {
                case WatermarkTextOptions textOptions:
                    return PaintWithImpl(pptx, textOptions);
                case WatermarkImageOptions imageOptions:
                    return PaintWithImpl(pptx, imageOptions);
            }
        }
        return file;
     }
}
