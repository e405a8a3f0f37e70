/*
 * Checks a presentation for barcode signatures. Pictures taken from picture-filled auto shapes or
 * picture frames are re-encoded as PNG and handed to the barcode helper together with the options.
 * VerifySlides runs each option over its pages, combines per-slide results through the option's
 * IsValid flag, and returns the option collection's own validity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Slides;
using GalnoRas.Signature.Options;

internal sealed class SlidesBarcodeVerifier : SingletonBase<SlidesBarcodeVerifier>, IVerifier
{
    public SlidesBarcodeVerifier()
    {
    }

    public bool VerifySlides(VerifyOptionsHolder sourceDocumentInfo)
    {
        Aspose.Slides.Presentation slidesPresentation = ((PresentationSource)sourceDocumentInfo).GetPresentation();
        if (slidesPresentation != null)
        {
            foreach (VerifyOptions verifyOptions in sourceDocumentInfo.VerifyOptions().GetItems())
            {
                SlidesVerifyBarcodeOptions slidesOpts = verifyOptions as SlidesVerifyBarcodeOptions;
                // Each option starts invalid, and it stays that way if it yields no pages.
                slidesOpts.SetValid(false);

                List<int> pages = slidesOpts.GetPageNumbers(slidesPresentation.Slides.Count);

                if (pages != null && pages.Count > 0)
                {
                    // With a page selection, every listed slide must match: the flag starts true
                    // and the first miss stops further checks. Without one, any slide may match:
                    // the flag starts false and the first hit stops them. Example with no
                    // selection, where only slide 2 of three has the barcode: false, then true,
                    // and slide 3 is not checked.
                    slidesOpts.SetValid(slidesOpts.HasPageSelection());
                    foreach (int p in pages)
                    {
                        bool resultVerErif = (slidesOpts.HasPageSelection() && slidesOpts.IsValid) || (!slidesOpts.HasPageSelection() && !slidesOpts.IsValid);
                        slidesOpts.SetValid(resultVerErif ? VerifySlide(slidesOpts, slidesPresentation.Slides[p - 1]) : slidesOpts.IsValid);
                        sourceDocumentInfo.RaiseProgress();
                    }
                }

            }
        }

        return sourceDocumentInfo.VerifyOptions().IsValid;
    }

    private bool VerifySlide(SlidesVerifyBarcodeOptions slidesOpts, ISlide slide)
    {
        // Empty or null text never matches. Shapes are scanned in order, shapes without a picture
        // are skipped, and the first picture the barcode helper accepts ends the scan.
        bool resultVerif = !String.IsNullOrEmpty(slidesOpts.Text);
        if (resultVerif)
        {
            bool findElement = false;
            foreach (IShape shape in slide.Shapes)
            {
                IPPImage img = null;
                if (shape is Aspose.Slides.AutoShape)
                {
                    Aspose.Slides.AutoShape slideShape = (Aspose.Slides.AutoShape)shape;
                    if (slideShape.FillFormat != null && slideShape.FillFormat.PictureFillFormat != null &&
                        slideShape.FillFormat.PictureFillFormat.Picture != null && slideShape.FillFormat.PictureFillFormat.Picture.Image != null)
                    {
                        img = slideShape.FillFormat.PictureFillFormat.Picture.Image;
                    }
                }
                else if (shape is Aspose.Slides.PictureFrame)
                {
                    Aspose.Slides.PictureFrame slideShape = (Aspose.Slides.PictureFrame)shape;

                    if (slideShape.PictureFormat != null && slideShape.PictureFormat.Picture != null &&
                        slideShape.PictureFormat.Picture.Image != null)
                    {
                        img = slideShape.PictureFormat.Picture.Image;
                    }
                }

                if (img != null)
                {
                    using (MemoryStream imageMemStr = new MemoryStream())
                    {
                        // The picture is encoded as PNG whatever its own format, so the helper
                        // always receives the same encoding.
                        img.SystemImage.Save(imageMemStr, ImageFormat.Png);
                        findElement = BarcodeHelper.VerifyBarcode(imageMemStr, slidesOpts);
                    }
                }

                if (findElement)
                {
                    break;
                }
            }

            resultVerif = findElement;

        }

        return resultVerif;
    }
}
