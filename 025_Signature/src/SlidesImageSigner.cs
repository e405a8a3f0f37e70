/*
 * Adds an image signature to slides of a presentation. Sign follows the same order as the barcode
 * signer: it skips non-presentation documents and non-slide image options, and resolves 1-based
 * slide numbers from the slide count. It then decodes the option's image stream once, hands it to
 * SlidesImageHelper.AddImageSignature for each slide and raises progress per slide.
 */
using Aspose.Slides;
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Handler;
using GalnoRas.Signature.Handler.Input;
using GalnoRas.Signature.Handler.Output;
using GalnoRas.Signature.Options;
using System;
using System.Drawing;

internal sealed class SlidesImageSigner : SingletonBase<SlidesImageSigner>, ISignHandler
{
    public SlidesImageSigner()
    {
    }

    public void Sign(SigningContext a)
    {
        Presentation presentation = a.GetDocument() as Presentation;
        if (null == presentation)
        {
            return;
        }
        foreach (SignOptions witem in a.GetOptions().GetImageOptions())
        {
            SlidesSignImageOptions slidesSignImageOption = witem as SlidesSignImageOptions;
            if (null == slidesSignImageOption)
            {
                continue;
            }
            try
            {
                System.Collections.Generic.List<int> nums = slidesSignImageOption.GetPageNumbers(presentation.Slides.Count);
                // Decoded once per option and reused for every slide, then disposed in the inner
                // finally after the loop.
                Image image = Image.FromStream(slidesSignImageOption.EnsureImageStream());
                try
                {
                    foreach (int num in nums)
                    {
                        SlidesImageHelper.AddImageSignature(presentation, num, image, slidesSignImageOption);
                        a.RaiseProgress();
                    }
                }
                finally
                {
                    if (null != image)
                    {
                        image.Dispose();
                    }
                }
            }
            finally
            {
                // Clears the option's resources whether or not decoding or placement threw; an
                // exception still ends the whole call and leaves later options unsigned.
                slidesSignImageOption.ClearResources();
            }
        }
    }
}
