/*
 * Turns sign options into DraneZo image stamps and page rectangles, and maps domain enums, colours
 * and rectangles onto their DraneZo counterparts. CreateTextStamp or CreateImageStamp builds a
 * stamp from the options' image stream; for percent or millimetre sizes, each first stores a
 * computed crop area on the options. ApplyStampLayout then sizes, places and rotates the stamp.
 * Every rectangle comes from a PlacementLayout with SetFlipped(true), measured against the page
 * size through ComputeStampRect.
 */
using DraneZo;

using GalnoRas.Signature.Options;

using Domain = GalnoRas.Signature.Domain;

internal static class StampFactory
{
    /// <summary>
    /// Creates an image stamp for the page from text signature options
    /// </summary>
    /// <returns></returns>
    internal static DraneZo.ImageStamp CreateTextStamp(Page page, SignTextOptions options)
    {
        SignOptions bc = options;
        // Only percent and millimetre sizes need page-relative resolution; the resulting
        // rectangle, converted with truncated integer fields, becomes the crop area before the
        // stream is read.
        if ((options.SizeMeasureType == Domain.MeasureType.Percents) || (options.SizeMeasureType == Domain.MeasureType.Millimeters))
        {
            var isi = new PlacementLayout(bc);
            isi.SetFlipped(true);
            Rectangle rect = ComputeStampRect(page, isi);
            options.SetCropArea(ToDrawingRectangle(rect));
        }
        return new ImageStamp(options.GetCachedStream());
    }

    /// <summary>
    /// Creates an image stamp for the page from image signature options
    /// </summary>
    /// <returns></returns>
    internal static DraneZo.ImageStamp CreateImageStamp(Page page, SignImageOptions options)
    {
        SignOptions bc = options;
        if ((options.SizeMeasureType == Domain.MeasureType.Percents) || (options.SizeMeasureType == Domain.MeasureType.Millimeters))
        {
            var isi = new PlacementLayout(bc);
            isi.SetFlipped(true);
            Rectangle rect = ComputeStampRect(page, isi);
            options.SetCropArea(ToDrawingRectangle(rect));
        }
        // Unlike the text variant, the stream comes from EnsureImageStream rather than from the
        // cached stream.
        return new ImageStamp(options.EnsureImageStream());
    }

    internal static void ApplyStampLayout(Page page, ImageStamp imageStamp, SignOptions options)
    {

        // The layout takes the stamp's current width and height cast to int, so the computed
        // rectangle reflects the loaded image size.
        PlacementLayout signerStamp = new PlacementLayout(options, (int)imageStamp.Width, (int)imageStamp.Height);
        signerStamp.SetFlipped(true);
        Rectangle rect = ComputeStampRect(page, signerStamp);

        // The stamp is resized to the computed rectangle, and that rectangle's lower-left corner
        // becomes the indent.
        imageStamp.Height = rect.Height;
        imageStamp.Width = rect.Width;
        imageStamp.XIndent = rect.LLX;
        imageStamp.YIndent = rect.LLY;
        if (options is Domain.IRotation)
        {
            Domain.IRotation stampOptions = options as Domain.IRotation;
            // Rotation is set only for options that implement IRotation with a nonzero angle;
            // otherwise the stamp's existing angle is left unchanged.
            if ((stampOptions != null) && (stampOptions.RotationAngle != 0))
            {
                imageStamp.RotateAngle = NormalizeRotation(stampOptions.RotationAngle);
            }
        }
    }

    internal static Rotation ToPdfRotation(int angle)
    {
        // Buckets the normalized angle into quarter turns, and anything outside 1 to 270 stays
        // None. For angle 90, NormalizeRotation gives 270, which falls into the last bucket and
        // yields on270. Angle 0 normalizes to 360 and yields None.
        Rotation orientation = Rotation.None;
        int normalizedAngle = NormalizeRotation(angle);
        if ((normalizedAngle > 0) && (normalizedAngle <= 90))
        {
            orientation = Rotation.on90;
        }
        else if ((normalizedAngle > 90) && (normalizedAngle <= 180))
        {
            orientation = Rotation.on180;
        }
        else if ((normalizedAngle > 180) && (normalizedAngle <= 270))
        {
            orientation = Rotation.on270;
        }
        return orientation;
    }

    internal static int NormalizeRotation(int angle)
    {
        // Subtracts the remainder from 360: 90 becomes 270, while 0 and 360 both become 360. C#
        // keeps the sign of the remainder, so -90 becomes 450.
        return 360 - (angle % 360);
    }

    internal static DraneZo.Rectangle ComputeStampRect(Page page, PlacementLayout stampInfo)
    {
        // Only the page's width and height are passed; the layout computes bounds within that
        // size, and the result is converted to DraneZo form.
        System.Drawing.SizeF rect = new System.Drawing.SizeF((float)page.Rect.Width, (float)page.Rect.Height);
        return ToPdfRectangleF(stampInfo.ComputeBounds(rect));
    }

    internal static DraneZo.Rectangle ComputeSignRect(Page page, SignOptions options)
    {
        PlacementLayout stampInfo = new PlacementLayout(options);
        stampInfo.SetFlipped(true);
        return ComputeStampRect(page, stampInfo);
    }

    /// <summary>
    /// Works like ComputeSignRect but with an explicit content size truncated to int; for example,
    /// 120.7 by 40.2 becomes 120 by 40.
    /// </summary>
    internal static DraneZo.Rectangle ComputeSignRectForSize(Page page, SignOptions options, System.Drawing.SizeF size)
    {
        PlacementLayout stampInfo = new PlacementLayout(options, (int)size.Width, (int)size.Height);
        stampInfo.SetFlipped(true);
        return ComputeStampRect(page, stampInfo);
    }

    internal static HorizontalAlignment ToPdfHorizontal(Domain.HorizontalAlignment value)
    {
        switch (value)
        {
            // Left and any unlisted value map to Left.
            case Domain.HorizontalAlignment.Center: return HorizontalAlignment.Center;
            case Domain.HorizontalAlignment.Right: return HorizontalAlignment.Right;
            default: return HorizontalAlignment.Left;
        }
    }

    internal static VerticalAlignment ToPdfVertical(Domain.VerticalAlignment value)
    {
        switch (value)
        {
            // Top and any unlisted value map to Top.
            case Domain.VerticalAlignment.Center: return VerticalAlignment.Center;
            case Domain.VerticalAlignment.Bottom: return VerticalAlignment.Bottom;
            default: return VerticalAlignment.Top;
        }
    }

    internal static DraneZo.Color ToPdfColor(System.Drawing.Color source)
    {
        // Copies the alpha, red, green and blue channels unchanged.
        return DraneZo.Color.FromArgb(source.A, source.R, source.G, source.B);
    }

    internal static DraneZo.Rectangle ToPdfRectangle(System.Drawing.Rectangle source)
    {
        // Passes left, top, right and bottom as the four coordinates, so a rectangle at (10, 20)
        // sized 30 by 40 yields 10, 20, 40, 60.
        return new DraneZo.Rectangle(source.Left, source.Top, source.Left + source.Width, source.Top + source.Height);
    }

    internal static DraneZo.Rectangle ToPdfRectangleF(System.Drawing.RectangleF source)
    {
        // Floating-point counterpart of ToPdfRectangle, with the same coordinate order.
        return new DraneZo.Rectangle(source.Left, source.Top, source.Left + source.Width, source.Top + source.Height);
    }

    internal static System.Drawing.Rectangle ToDrawingRectangle(DraneZo.Rectangle source)
    {
        // Reads back the lower-left corner and size, truncating each to int, so 10.9 becomes 10.
        return new System.Drawing.Rectangle((int)source.LLX, (int)source.LLY, (int)source.Width, (int)source.Height);
    }

    internal static DraneZo.Annotations.AnnotationState ToAnnotationState(Domain.PdfTextStickerState value)
    {
        // Starts at None, so any value without a matching case maps to None.
        DraneZo.Annotations.AnnotationState state = DraneZo.Annotations.AnnotationState.None;
        switch (value)
        {
            case GalnoRas.Signature.Domain.PdfTextStickerState.None:
                state = DraneZo.Annotations.AnnotationState.None;
                break;

            case GalnoRas.Signature.Domain.PdfTextStickerState.Accepted:
                state = DraneZo.Annotations.AnnotationState.Accepted;
                break;

            case GalnoRas.Signature.Domain.PdfTextStickerState.Cancelled:
                state = DraneZo.Annotations.AnnotationState.Cancelled;
                break;

            case GalnoRas.Signature.Domain.PdfTextStickerState.Completed:
                state = DraneZo.Annotations.AnnotationState.Completed;
                break;

            case GalnoRas.Signature.Domain.PdfTextStickerState.Marked:
                state = DraneZo.Annotations.AnnotationState.Marked;
                break;

            case GalnoRas.Signature.Domain.PdfTextStickerState.Rejected:
                state = DraneZo.Annotations.AnnotationState.Rejected;
                break;

            case GalnoRas.Signature.Domain.PdfTextStickerState.Undefined:
                state = DraneZo.Annotations.AnnotationState.Undefined;
                break;

            case GalnoRas.Signature.Domain.PdfTextStickerState.Unmarked:
                state = DraneZo.Annotations.AnnotationState.Unmarked;
                break;
        }
        return state;
    }

    internal static DraneZo.Annotations.TextIcon ToTextIcon(Domain.PdfTextStickerIcon value)
    {
        // Starts at Comment, so any value without a matching case maps to Comment.
        DraneZo.Annotations.TextIcon icon = DraneZo.Annotations.TextIcon.Comment;
        switch (value)
        {
            case Domain.PdfTextStickerIcon.Comment:
                icon = DraneZo.Annotations.TextIcon.Comment;
                break;

            case Domain.PdfTextStickerIcon.Check:
                icon = DraneZo.Annotations.TextIcon.Check;
                break;

            case Domain.PdfTextStickerIcon.Circle:
                icon = DraneZo.Annotations.TextIcon.Circle;
                break;

            case Domain.PdfTextStickerIcon.Cross:
                icon = DraneZo.Annotations.TextIcon.Cross;
                break;

            case Domain.PdfTextStickerIcon.Help:
                icon = DraneZo.Annotations.TextIcon.Help;
                break;

            case Domain.PdfTextStickerIcon.Insert:
                icon = DraneZo.Annotations.TextIcon.Insert;
                break;

            case Domain.PdfTextStickerIcon.Key:
                icon = DraneZo.Annotations.TextIcon.Key;
                break;

            case Domain.PdfTextStickerIcon.NewParagraph:
                icon = DraneZo.Annotations.TextIcon.NewParagraph;
                break;

            case Domain.PdfTextStickerIcon.Note:
                icon = DraneZo.Annotations.TextIcon.Note;
                break;

            case Domain.PdfTextStickerIcon.Paragraph:
                icon = DraneZo.Annotations.TextIcon.Paragraph;
                break;

            case Domain.PdfTextStickerIcon.Star:
                icon = DraneZo.Annotations.TextIcon.Star;
                break;
        }
        return icon;
    }

    internal static int GetDefaultWidth()
    {
        // Fixed default width of 100; the default height uses the same value.
        return 100;
    }

    internal static int GetDefaultHeight()
    {
        return 100;
    }
}
