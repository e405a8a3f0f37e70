/*
 * Puts a barcode image onto slides of a presentation. Sign keeps only the slide barcode options
 * and resolves their 1-based slide numbers. It decodes the option's cached stream into one image
 * and calls AddBarcodeSlide for each slide with that image, raising progress after each.
 * AddBarcodeSlide gets a rectangle from PlacementLayout, using the image dimensions and the slide
 * size, and inserts the image there as a picture frame. The image is disposed and the option's
 * resources are cleared in finally blocks, in that order.
 */
using Aspose.Slides;
using GalnoRas.Signature.Options;
using System;
using System.Drawing;

internal sealed class PptBarcodeSigner : SingletonBase<PptBarcodeSigner>, ISignHandler
{
    public PptBarcodeSigner()
    {
    }

    public void Sign(SigningContext a)
    {
        Presentation presentation = a.GetDocument() as Presentation;
        if (null == presentation)
        {
            // Documents that are not presentations are ignored without error.
            return;
        }
        foreach (SignOptions witem in a.GetOptions().GetBarcodeOptions())
        {
            SlidesBarcodeSignOptions barcodeOption = witem as SlidesBarcodeSignOptions;
            if (null == barcodeOption)
            {
                continue;
            }
            try
            {
                // Resolved before the image is decoded; an empty list still decodes and disposes
                // the image but adds no frames.
                System.Collections.Generic.List<int> nums = barcodeOption.GetPageNumbers(presentation.Slides.Count);
                // One decoded image serves every slide of this option.
                Image image = Image.FromStream(barcodeOption.GetCachedStream());
                try
                {
                    foreach (int num in nums)
                    {
                        this.AddBarcodeSlide(presentation, num, image, barcodeOption);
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
                // Runs after the image is disposed, and also when decoding or a slide fails,
                // though the exception then stops the remaining options.
                barcodeOption.ClearResources();
            }
        }
    }

    protected void AddBarcodeSlide(Presentation a, int pageNumber, Image image, SlidesBarcodeSignOptions options)
    {
        // The layout uses the image's pixel width and height together with the options; the
        // rectangle it returns becomes the frame's left, top, width and height unchanged.
        PlacementLayout layout = new PlacementLayout(options, image.Width, image.Height);
        SizeF slideSize = a.SlideSize.Size;
        SizeF size = new SizeF(slideSize.Width, slideSize.Height);
        RectangleF bounds = layout.ComputeBounds(size);
        // pageNumber is 1-based, hence the - 1.
        ISlide slide = a.Slides[pageNumber - 1];
        IPPImage picture = a.Images.AddImage(image);
        // The frame refers to the presentation-level image entry returned by AddImage, not to the
        // System.Drawing image itself.
        IPictureFrame frame = slide.Shapes.AddPictureFrame(ShapeType.Rectangle, bounds.Left, bounds.Top, bounds.Width, bounds.Height, picture);
        // Zero leaves the frame unrotated.
        if (options.RotationAngle != 0)
        {
            frame.Rotation = (float)options.RotationAngle;
        }
    }
}
