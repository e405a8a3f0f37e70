using System;
using Aspose.Slides;
using GalnoRas.Signature.Options;

/// <summary>
/// Text signer for Slides presentations.
/// </summary>
internal sealed class PresentationSigner2 : TypeCache<PresentationSigner2>, ISignatureHandler4
{
    /// <summary>
    /// Places the text signature image on every slide selected by the sign options.
    /// </summary>
    /// <param name="processor">The signing context.</param>
    /// <param name="options">Signing options (should be of type <see cref="TextSignOptions"/>).</param>
    public void Sign(SignedDocumentProcessor processor, SignOptions options)
    {
        // With any other option type or any non-Presentation document, Sign does nothing and
        // throws nothing.
        var textOptions = options as TextSignOptions;
        var presentation = processor.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Presentation;

        if (textOptions != null && presentation != null)
        {
            var slideNumbers = textOptions.GetPageNumbers(presentation.Slides.Count);
            try
            {
                // The image is decoded once, reused for every slide, and disposed after the loop.
                using (var image = System.Drawing.Image.FromStream(textOptions.__nab12ccebb7f07ccbf74ecc4f()))
                {
                    foreach (var slideNumber in slideNumbers)
                    {
                        AddSignatureImage(presentation, slideNumber, image, textOptions);
                        processor.LogSignatureAdded(textOptions, slideNumber);
                        // A false result stops the loop. Slides signed before that keep their
                        // signature.
                        if (!processor.RaiseProcessProgress())
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                // This runs even when image decoding or signing a slide throws.
                textOptions.__nd9d569c3bbecd94d441ddc70();
            }
        }
    }

    /// <summary>
    /// Places the signature image on the given slide of the presentation.
    /// </summary>
    /// <param name="presentation">Aspose presentation to sign.</param>
    /// <param name="slideNumber">Slide number to whose page to sign.</param>
    /// <param name="image">Image rendered from the text signature.</param>
    /// <param name="textOptions">Text signing options.</param>
    protected void AddSignatureImage(Presentation presentation, int slideNumber, System.Drawing.Image image, TextSignOptions textOptions)
    {
        // The renderer is given the slide size before the image rectangle is requested from it.
        textOptions.GetOrCreateRenderer().bhfz(presentation.SlideSize.Size);
        System.Drawing.RectangleF imageSize = textOptions.GetOrCreateRenderer().bhfz(image.Width, image.Height);
        // Slide numbers are 1-based, while the Slides collection is 0-based.
        var currentSlide = presentation.Slides[slideNumber - 1];
        var originalImage = presentation.Images.AddImage(image);
        var pFrame = currentSlide.Shapes.AddPictureFrame(ShapeType.Rectangle, imageSize.Left, imageSize.Top, imageSize.Width, imageSize.Height, originalImage);
        // At zero, the frame keeps its default rotation.
        if (textOptions.RotationAngle != 0)
        {
            pFrame.Rotation = textOptions.RotationAngle;
        }
        SlideSignatureWriter.ApplySignature(pFrame, textOptions, slideNumber, null);
    }
}
