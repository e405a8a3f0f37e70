/*
 * Renders one presentation slide per output page as an image. CanSaveTo pairs the loadable
 * presentation types with the listed image formats through PairFileTypes. WriteOutputPage draws a
 * slide thumbnail, saves it with the image options and then runs the image conversion over the
 * written output.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class SlideThumbnailConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(
        PresentationConverter.CanLoad,
        new FileType[]
        {
            ImageFileType.Tiff,
            ImageFileType.Tif,
            ImageFileType.Jpeg,
            ImageFileType.Jpg,
            ImageFileType.Png,
            ImageFileType.Gif,
            ImageFileType.Bmp,
            ImageFileType.Ico,
            ImageFileType.Psd,
            ImageFileType.Webp,
            ImageFileType.Jp2,
            ImageFileType.Emf,
            ImageFileType.Wmf,
            ImageFileType.Dcm,
            ImageFileType.Dicom,
            ImageFileType.Emz,
            ImageFileType.Wmz,
            ImageFileType.Tga,
            ImageFileType.Jfif,
            ImageFileType.J2k
        });

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        PresentationConverter6 presentation = (PresentationConverter6)document;
        // Page numbers are one-based, so page 1 reads slide index 0.
        Aspose.Slides.ISlide slide = presentation.GetWrappedDocument().Slides[pageNumber - 1];
        SizeF slideSize = presentation.GetWrappedDocument().SlideSize.Size;
        // ToSize truncates the fractional slide size, so 720.6 by 540.4 renders at 720 by 540; the
        // bitmap is disposed once it is saved.
        using (Bitmap thumbnail = slide.GetThumbnail(slideSize.ToSize()))
        {
            ImageConverter3.SaveImage(output, thumbnail, (ImageQuavaLioptions)GetQuavaLioptions());
        }
        ImageConverter.ConvertImage(output, (ImageQuavaLioptions)GetQuavaLioptions());
    }
}
