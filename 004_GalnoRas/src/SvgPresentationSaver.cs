/*
 * Converts an SVG document into presentation files. The SVG bytes are read as UTF-8 text and added
 * as an SVG image to a new presentation. The slide is sized exactly to the image without
 * rescaling, a picture frame covering it is placed at 0,0 on the first slide, and the result is
 * saved in the format chosen by allj. Page-by-page output is refused with NotSupportedException.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
internal sealed partial class SvgPresentationSaver : ConversionJob
{
    /// <summary>
    /// Pairs the types SvgLoader can load with the ten presentation formats listed here.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(SvgLoader.CanLoad, new FileType[]
    {
        PresentationFileType.Ppt,
        PresentationFileType.Pps,
        PresentationFileType.Pptx,
        PresentationFileType.Ppsx,
        PresentationFileType.Odp,
        PresentationFileType.Otp,
        PresentationFileType.Potx,
        PresentationFileType.Potm,
        PresentationFileType.Pptm,
        PresentationFileType.Ppsm
    });
    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        SvgDocumentLoader svgDocument = (SvgDocumentLoader)document;
        using (Aspose.Slides.Presentation presentation = LoaderFactory2.CreatePresentation())
        {
            Aspose.Slides.IPPImage iPPImage = presentation.Images.AddImage(new Aspose.Slides.SvgImage(System.Text.Encoding.UTF8.GetString(StreamExtensions.ToByteArray(svgDocument.Content()))));
            // The slide is resized before the frame is added so the frame fills it exactly.
            // DoNotScale leaves any existing shapes at their sizes.
            presentation.SlideSize.SetSize((float)iPPImage.Width, (float)iPPImage.Height, Aspose.Slides.SlideSizeScaleType.DoNotScale);
            // This relies on the presentation from LoaderFactory2 already having a first slide.
            presentation.Slides[0].Shapes.AddPictureFrame(Aspose.Slides.ShapeType.Rectangle, 0f, 0f, (float)iPPImage.Width, (float)iPPImage.Height, iPPImage);
            Aspose.Slides.Export.SaveFormat saveFormat = SvgPresentationSaver.allj(presentation);
            presentation.Save(output, saveFormat);
        }
    }
    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        throw new NotSupportedException("Saving svg page by page is not supported");
    }
}
