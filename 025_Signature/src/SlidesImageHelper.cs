/*
 * Places images on PowerPoint slides as rectangle picture frames. Both methods take a 1-based
 * slide number and add the image to the presentation's image collection. They rotate the frame
 * only when the angle is nonzero. AddImageSignature derives the bounds from a PlacementLayout
 * measured against the slide size, while AddStampImage uses the bounds the caller passes.
 * GetDefaultWidth and GetDefaultHeight each return 100.
 */
using System.Drawing;
using Aspose.Slides;
using GalnoRas.Signature.Options;

/// <summary>
/// Вставка изображений в слайды Power Point документов
/// </summary>
internal static class SlidesImageHelper
{
    /// <summary>
    /// Вставка подписи-изображения на слайд
    /// </summary>
    internal static void AddImageSignature(Presentation presentation, int slideNumber, System.Drawing.Image image, SlidesSignImageOptions options)
    {
        ISlide slide = presentation.Slides[slideNumber - 1];
        IPPImage picture = presentation.Images.AddImage(image);
        // The layout is given the added picture's width and height along with the options;
        // ComputeBounds then measures against the slide size.
        PlacementLayout layout = new PlacementLayout(options, picture.Width, picture.Height);
        SizeF slideSize = presentation.SlideSize.Size;
        SizeF size = new SizeF(slideSize.Width, slideSize.Height);
        RectangleF bounds = layout.ComputeBounds(size);
        IPictureFrame frame = slide.Shapes.AddPictureFrame(Aspose.Slides.ShapeType.Rectangle, bounds.Left, bounds.Top, bounds.Width, bounds.Height, picture);
        if (options.RotationAngle != 0)
        {
            frame.Rotation = options.RotationAngle;
        }
    }

    /// <summary>
    /// Вставка изображения штамп-печати на слайд в указанных границах
    /// </summary>
    internal static void AddStampImage(Presentation presentation, int slideNumber, System.Drawing.Image image, SlidesStampSignOptions options, RectangleF bounds)
    {
        ISlide slide = presentation.Slides[slideNumber - 1];
        IPPImage picture = presentation.Images.AddImage(image);
        IPictureFrame frame = slide.Shapes.AddPictureFrame(Aspose.Slides.ShapeType.Rectangle, bounds.Left, bounds.Top, bounds.Width, bounds.Height, picture);
        if (options.RotationAngle != 0)
        {
            frame.Rotation = options.RotationAngle;
        }
    }

    internal static int GetDefaultWidth()
    {
        return 100;
    }

    internal static int GetDefaultHeight()
    {
        return 100;
    }
}
