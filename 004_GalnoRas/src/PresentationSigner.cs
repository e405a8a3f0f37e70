/*
 * Places each image signature from the processor's options on its chosen slides of an
 * Aspose.Slides presentation. Each option's image is decoded once and reused for every page. A
 * document that is not a presentation is left untouched.
 */
using System.Collections.Generic;
using Aspose.Slides;
using GalnoRas.Signature.Options;

/// <summary>
/// Places image signatures on presentation slides
/// </summary>
internal sealed class PresentationSigner : TypeCache<PresentationSigner>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        var presentation = processor.GetDocument().GetInstance() as Presentation;
        if (presentation == null)
        {
            return;
        }

        foreach (SignOptions options in processor.GetSignOptions().GetAll())
        {
            var imageOptions = options as ImageSignOptions;
            if (imageOptions != null)
            {
                try
                {
                    // Page numbers are resolved against the slide count.
                    List<int> pageNumbers = imageOptions.GetPageNumbers(presentation.Slides.Count);
                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(imageOptions.GetOrCreateStream()))
                    {
                        foreach (int pageNumber in pageNumbers)
                        {
                            SlideSignatureWriter.PlaceImageSignature(processor, presentation, pageNumber, image, imageOptions, null);
                            // A false return stops this option's remaining pages, but later
                            // options still run unless the processor reports cancellation.
                            if (!processor.RaiseProcessProgress())
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // Releases the option's stream even when decoding or placement throws.
                    imageOptions.ReleaseStream();
                }
            }

            if (processor.GetIsCanceled())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Empty, so signing with a single option does nothing here.
    /// </summary>
    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
    }
}
