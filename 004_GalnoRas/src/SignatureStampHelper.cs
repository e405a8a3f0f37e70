/*
 * Turns sign options into image stamps on PDF pages and records each placed stamp as a signature.
 * ApplySignatures walks the option list. For each text option and each of its pages, it builds a
 * stamp with CreateTextStamp and places it with ApplyStamp. ApplyStamp sizes and positions the
 * stamp from the option's renderer, then calls WriteSignature to register the signature and get
 * the stamp id. The renderer is sized from the page before its bounds or image are used, so each
 * stamp entry point calls SetSizeFromPage first. The other static methods map domain enums, colors
 * and rectangles to their PDF counterparts, including the flip between top-origin and
 * bottom-origin Y coordinates.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class SignatureStampHelper
{
    internal static DraneZo.ImageStamp CreateTextStamp(DraneZo.Page page, GalnoRas.Signature.Options.TextSignOptions options)
    {
        // The renderer is sized from this page before the image is rendered, so the rendered
        // stream matches the page's dimensions.
        options.GetOrCreateRenderer().SetSizeFromPage(page);
        return new DraneZo.ImageStamp(options.RenderImageStream());
    }

    internal static DraneZo.ImageStamp CreateImageStamp(DraneZo.Page page, GalnoRas.Signature.Options.ImageSignOptions options)
    {
        // Same sizing step as for text stamps, but the image comes from the options' own stream
        // instead of a rendered one.
        options.GetOrCreateRenderer().SetSizeFromPage(page);
        return new DraneZo.ImageStamp(options.GetOrCreateStream());
    }

    internal static void ApplyStamp(DraneZo.Page page, DraneZo.ImageStamp stamp, GalnoRas.Signature.Options.SignOptions options)
    {
        // Sizing is repeated because ComputeRoundedBounds depends on it; the stamp's current width
        // and height are passed in truncated to int.
        options.GetOrCreateRenderer().SetSizeFromPage(page);
        System.Drawing.Rectangle bounds = options.GetOrCreateRenderer().ComputeRoundedBounds(((int)stamp.Width), ((int)stamp.Height));
        // The stamp takes the rounded size, and its top-left corner becomes the indents, still in
        // top-origin coordinates.
        stamp.Height = ((double)bounds.Height);
        stamp.Width = ((double)bounds.Width);
        stamp.XIndent = ((double)bounds.Left);
        stamp.YIndent = ((double)bounds.Top);
        GalnoRas.Signature.Domain.IRotation rotation;
        // Only options that implement IRotation with a nonzero angle are rotated; the stamp gets
        // the complement, so 90 becomes 270.
        if (options is GalnoRas.Signature.Domain.IRotation && (rotation = (options as GalnoRas.Signature.Domain.IRotation)) != null && rotation.RotationAngle != 0)
        {
            stamp.RotateAngle = ((double)SignatureStampHelper.ComplementAngle(rotation.RotationAngle));
        }
        // Converts the top edge to a bottom-origin Y for the signature record only, after the
        // stamp indents are already set; a page height of 842, top 100 and height 50 give 692.
        bounds.Y = (int)page.Rect.Height - bounds.Y - bounds.Height;
        // Passing 0 makes WriteSignature return the new signature's id hash, which then tags the
        // stamp before it is put on the page.
        int stampId = SignatureStampHelper.WriteSignature(bounds, options, page.Number, 0, stamp.Image);
        stamp.setStampId(stampId);
        stamp.Put(page);
    }

    /// <summary>
    /// Maps an angle to a quarter-turn step through its complement: 270 gives complement 90 and
    /// on90, 90 gives 270 and on270, 180 stays on180, and 0 gives 360, which falls outside every
    /// range and yields None.
    /// </summary>
    internal static DraneZo.Rotation ToRotation(int angle)
    {
        DraneZo.Rotation result = DraneZo.Rotation.None;
        int complement = SignatureStampHelper.ComplementAngle(angle);
        if (complement > 0)
        {
            if (complement <= 90)
            {
                result = DraneZo.Rotation.on90;
                return result;
            }
        }
        if (complement > 90 && complement <= 180)
        {
            result = DraneZo.Rotation.on180;
        }
        else if (complement > 180 && complement <= 270)
        {
            result = DraneZo.Rotation.on270;
        }
        return result;
    }

    /// <summary>
    /// Returns 360 minus the angle modulo 360, so 0 and 360 both give 360 rather than 0; because C#
    /// keeps the sign in %, -90 gives 450.
    /// </summary>
    internal static int ComplementAngle(int angle)
    {
        int fullTurn = 360;
        int value = angle;
        return fullTurn - (value % 360);
    }

    internal static DraneZo.HorizontalAlignment ToPdfHorizontal(GalnoRas.Signature.Domain.HorizontalAlignment alignment)
    {
        DraneZo.HorizontalAlignment result;
        // Any value other than Center or Right, Left included, maps to Left.
        switch (alignment)
        {
            case GalnoRas.Signature.Domain.HorizontalAlignment.Center:
                result = DraneZo.HorizontalAlignment.Center;
                break;
            case GalnoRas.Signature.Domain.HorizontalAlignment.Right:
                result = DraneZo.HorizontalAlignment.Right;
                break;
            default:
                result = DraneZo.HorizontalAlignment.Left;
                break;
        }
        return result;
    }

    internal static DraneZo.VerticalAlignment ToPdfVertical(GalnoRas.Signature.Domain.VerticalAlignment alignment)
    {
        DraneZo.VerticalAlignment result;
        // Any value other than Center or Bottom maps to Top.
        switch (alignment)
        {
            case GalnoRas.Signature.Domain.VerticalAlignment.Center:
                result = DraneZo.VerticalAlignment.Center;
                break;
            case GalnoRas.Signature.Domain.VerticalAlignment.Bottom:
                result = DraneZo.VerticalAlignment.Bottom;
                break;
            default:
                result = DraneZo.VerticalAlignment.Top;
                break;
        }
        return result;
    }

    internal static DraneZo.Color ToPdfColor(System.Drawing.Color color)
    {
        // Alpha, red, green and blue channels are copied unchanged.
        return DraneZo.Color.FromArgb(((int)color.A), ((int)color.R), ((int)color.G), ((int)color.B));
    }

    internal static DraneZo.Rectangle ToPdfRectangle(System.Drawing.Rectangle rectangle)
    {
        // Builds the rectangle from two corners, left, top, right and bottom; Left 10, Top 20,
        // Width 30 and Height 40 give 10, 20, 40 and 60.
        return new DraneZo.Rectangle(((double)rectangle.Left), ((double)rectangle.Top), ((double)(rectangle.Left + rectangle.Width)), ((double)(rectangle.Top + rectangle.Height)), true);
    }

    internal static DraneZo.Rectangle ToPdfRectangle(System.Drawing.RectangleF rectangle)
    {
        return new DraneZo.Rectangle(((double)rectangle.Left), ((double)rectangle.Top), ((double)(rectangle.Left + rectangle.Width)), ((double)(rectangle.Top + rectangle.Height)), true);
    }

    internal static System.Drawing.Rectangle ToDrawingRectangle(DraneZo.Rectangle rectangle)
    {
        // X is the lower-left X, and Y is LLY plus height, which is the top edge measured from the
        // bottom; all values are truncated to int.
        return new System.Drawing.Rectangle((int)rectangle.LLX, (int)(rectangle.LLY + rectangle.Height), (int)rectangle.Width, (int)rectangle.Height);
    }

    internal static System.Drawing.Rectangle ToDrawingRectangle(DraneZo.Rectangle rectangle, DraneZo.Page page)
    {
        System.Drawing.Rectangle result = SignatureStampHelper.ToDrawingRectangle(rectangle);
        // Flips the top edge into a top-origin Y against the page height; LLY 100 and height 50 on
        // an 842-high page give 842 - 150 = 692.
        result.Y = (int)((double)page.Rect.Height - (double)result.Y);
        return result;
    }

    internal static DraneZo.Annotations.AnnotationState ToAnnotationState(GalnoRas.Signature.Domain.PdfTextStickerState state)
    {
        // None and any unlisted value map to NA, while Undefined maps to the PDF None state.
        switch (state)
        {
            case GalnoRas.Signature.Domain.PdfTextStickerState.None:
                return DraneZo.Annotations.AnnotationState.NA;
            case GalnoRas.Signature.Domain.PdfTextStickerState.Accepted:
                return DraneZo.Annotations.AnnotationState.Accepted;
            case GalnoRas.Signature.Domain.PdfTextStickerState.Cancelled:
                return DraneZo.Annotations.AnnotationState.Cancelled;
            case GalnoRas.Signature.Domain.PdfTextStickerState.Completed:
                return DraneZo.Annotations.AnnotationState.Completed;
            case GalnoRas.Signature.Domain.PdfTextStickerState.Marked:
                return DraneZo.Annotations.AnnotationState.Marked;
            case GalnoRas.Signature.Domain.PdfTextStickerState.Rejected:
                return DraneZo.Annotations.AnnotationState.Rejected;
            case GalnoRas.Signature.Domain.PdfTextStickerState.Undefined:
                return DraneZo.Annotations.AnnotationState.None;
            case GalnoRas.Signature.Domain.PdfTextStickerState.Unmarked:
                return DraneZo.Annotations.AnnotationState.Unmarked;
            default:
                return DraneZo.Annotations.AnnotationState.NA;
        }
    }

    internal static DraneZo.Annotations.TextIcon ToTextIcon(GalnoRas.Signature.Domain.PdfTextStickerIcon icon)
    {
        // Unlisted icons fall back to Comment.
        switch (icon)
        {
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Note:
                return DraneZo.Annotations.TextIcon.Note;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Comment:
                return DraneZo.Annotations.TextIcon.Comment;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Help:
                return DraneZo.Annotations.TextIcon.Help;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Key:
                return DraneZo.Annotations.TextIcon.Key;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.NewParagraph:
                return DraneZo.Annotations.TextIcon.NewParagraph;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Paragraph:
                return DraneZo.Annotations.TextIcon.Paragraph;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Insert:
                return DraneZo.Annotations.TextIcon.Insert;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Check:
                return DraneZo.Annotations.TextIcon.Check;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Cross:
                return DraneZo.Annotations.TextIcon.Cross;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Circle:
                return DraneZo.Annotations.TextIcon.Circle;
            case GalnoRas.Signature.Domain.PdfTextStickerIcon.Star:
                return DraneZo.Annotations.TextIcon.Star;
            default:
                return DraneZo.Annotations.TextIcon.Comment;
        }
    }

    /// <summary>
    /// Default stamp width; DefaultHeight returns the same value.
    /// </summary>
    internal static int DefaultWidth()
    {
        return 100;
    }

    internal static int DefaultHeight()
    {
        return 100;
    }

    internal static int WriteSignature(System.Drawing.Rectangle bounds, GalnoRas.Signature.Options.SignOptions options, int pageNumber, int stampId, System.IO.Stream stream)
    {
        // Creates a new signature on the options and fills in its placement: page, bounds, and
        // zero sequence and priority.
        GalnoRas.Signature.Domain.BaseSignature baseSignature = options.AddSignature(System.Array.Empty<object>());
        baseSignature.SetPageNumber(new int?(pageNumber));
        baseSignature.ApplyBounds(bounds);
        baseSignature.SetSequence(0);
        baseSignature.SetPriority(0);
        baseSignature.SetScaleFactor((double)options.GetRotation());
        // Barcode-related options are applied together with the stamp image stream before the id
        // is chosen.
        SignatureImage.ApplyBarcodeOptions(options, baseSignature, stream);
        // A nonzero id from the caller is returned as is; ApplyStamp passes 0, so it always
        // receives the signature's id hash.
        if (stampId != 0)
        {
            return stampId;
        }
        return baseSignature.GetSignatureIdHash();
    }

    /// <summary>
    /// Only entries of type T are stamped; others are skipped but still go through the cancel check
    /// after each entry.
    /// </summary>
    internal static void ApplySignatures<T>(SignedDocumentProcessor processor, DraneZo.Document document, System.Collections.Generic.List<GalnoRas.Signature.Options.SignOptions> optionsList) where T : GalnoRas.Signature.Options.TextSignOptions
    {
        // A null document makes the call do nothing.
        if (document != null)
        {
            using (System.Collections.Generic.List<GalnoRas.Signature.Options.SignOptions>.Enumerator enumerator = optionsList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GalnoRas.Signature.Options.SignOptions options = enumerator.Current;
                    T textOptions = options as T;
                    if (textOptions != null)
                    {
                        try
                        {
                            // Page numbers come from the options for the document's page count,
                            // and each number is used directly as the index into Pages.
                            using (System.Collections.Generic.IEnumerator<int> pageEnumerator = textOptions.GetPageNumbers(document.Pages.Count).GetEnumerator())
                            {
                                while (pageEnumerator.MoveNext())
                                {
                                    int current = pageEnumerator.Current;
                                    DraneZo.Page page = document.Pages[current];
                                    DraneZo.ImageStamp imageStamp = SignatureStampHelper.CreateTextStamp(page, (GalnoRas.Signature.Options.TextSignOptions)textOptions);
                                    SignatureStampHelper.ApplyStamp(page, imageStamp, options);
                                    processor.LogSignatureAdded(options, current);
                                    // A false result from the progress callback stops only the
                                    // remaining pages of this option; the outer loop stops only
                                    // when GetIsCanceled is true.
                                    if (!processor.RaiseProcessProgress())
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The text options' resources are released after its pages are
                            // stamped, even when stamping throws.
                            textOptions.ReleaseResources();
                        }
                    }
                    if (processor.GetIsCanceled())
                    {
                        break;
                    }
                }
            }
        }
    }
}
