/*
 * Saves a presentation slide as SVG; CanSaveTo pairs each type PresentationConverter can load with
 * SVG as the target. A whole document is written only when it has at most one page, otherwise
 * callers must save page by page.
 */
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class SvgSaver2 : ConversionJob
{
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(PresentationConverter.CanLoad, new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override void WriteOutput(IConvertibleDocument htmlSlides, Stream outputStream, CancellationToken cancellationToken = default (CancellationToken))
    {
        if (htmlSlides.PageCount() > 1)
            throw new System.NotSupportedException(
                "Saving complete multi page document to Svg is not supported. Please save by page.");
        WriteOutputPage(htmlSlides, outputStream, 1, cancellationToken);
    }

    /// <summary>
    /// pageNumber is 1-based; the document must be a PresentationConverter6 or the cast throws, and
    /// the cancellation token is not consulted.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument htmlSlides, Stream outputStream, int pageNumber,
        CancellationToken cancellationToken = default (CancellationToken))
    {
        ((PresentationConverter6) htmlSlides).GetPresentation().Slides[pageNumber - 1].WriteAsSvg(outputStream);
    }
}
