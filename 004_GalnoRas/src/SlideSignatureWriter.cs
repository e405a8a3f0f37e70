/*
 * Adds signature images to presentation slides and records each one in the signing options.
 * PlaceImageSignature converts the one-based page number to a slide index and adds the image to
 * the presentation. It then places a picture frame at bounds the renderer computes for the slide
 * size, applies any nonzero rotation, calls ApplySignature and logs the result. The two Apply
 * methods create a signature through the options and copy the page, position and angle onto it.
 */
using System;
using System.IO;
using Aspose.Slides;
using GalnoRas.Signature.Options;

/// <summary>
/// Places signatures on presentation slides.
/// </summary>
internal static class SlideSignatureWriter
{
    internal static void PlaceImageSignature(SignedDocumentProcessor processor, Presentation presentation, int pageNumber, System.Drawing.Image image, SignOptions options, Stream stream)
    {
        // pageNumber is one-based, so 1 selects the first slide.
        ISlide slide = presentation.Slides[pageNumber - 1];
        IPPImage slideImage = presentation.Images.AddImage(image);
        // The renderer gets the slide size before GetBounds computes the frame bounds from the
        // image size.
        options.GetOrCreateRenderer().SetPageSize(presentation.SlideSize.Size);
        System.Drawing.RectangleF bounds = options.GetOrCreateRenderer().GetBounds(slideImage.Width, slideImage.Height);
        IPictureFrame frame = slide.Shapes.AddPictureFrame(ShapeType.Rectangle, bounds.Left, bounds.Top, bounds.Width, bounds.Height, slideImage);

        var rotation = options as GalnoRas.Signature.Domain.IRotation;
        if (rotation != null && rotation.RotationAngle != 0)
        {
            frame.Rotation = rotation.RotationAngle;
        }

        ApplySignature(frame, options, pageNumber, stream);
        processor.LogSignatureAdded(options, pageNumber);
    }

    internal static int GetDefaultWidth()
    {
        return 100;
    }

    internal static int GetDefaultHeight()
    {
        return 100;
    }

    internal static void ApplySignature(IPictureFrame frame, SignOptions options, int pageNumber, Stream stream)
    {
        GalnoRas.Signature.Domain.BaseSignature signature = options.AddSignature(Array.Empty<object>());
        signature.SetPageNumber(pageNumber);
        signature.SetSequence(0);
        signature.SetPriority(0);
        // The frame's position and size are truncated to integers, so an X of 10.7 becomes 10. The
        // frame's rotation goes to SetScaleFactor.
        signature.ApplyBounds((int)frame.X, (int)frame.Y, (int)frame.Width, (int)frame.Height);
        signature.SetScaleFactor(frame.Rotation);
        SignatureImage.ApplyBarcodeOptions(options, signature, stream);
    }

    internal static void ApplyRectangleSignature(System.Drawing.RectangleF bounds, SignOptions options, int pageNumber, int angle)
    {
        GalnoRas.Signature.Domain.BaseSignature signature = options.AddSignature(Array.Empty<object>());
        signature.SetPageNumber(pageNumber);
        signature.SetSequence(0);
        signature.SetPriority(0);
        signature.ApplyBounds(bounds);
        signature.SetScaleFactor(angle);
    }
}
