/*
 * Saves a loaded presentation in a presentation format, either as a whole or one slide at a time.
 * CanSaveTo pairs the types PresentationConverter can load with the output types listed here.
 * WriteOutput and PresentationSaveFormat both save with the format GetSaveFormat picks for the
 * presentation.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Conversion.FileTypes;

internal sealed class PresentationConverter5 : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(PresentationConverter.CanLoad, new FileType[] {
        PresentationFileType.Ppt,
        PresentationFileType.Pps,
        PresentationFileType.Pptx,
        PresentationFileType.Ppsx,
        PresentationFileType.Odp,
        PresentationFileType.Otp,
        PresentationFileType.Potx,
        PresentationFileType.Potm,
        PresentationFileType.Pptm,
        PresentationFileType.Ppsm,
        PresentationFileType.Fodp,
        PresentationFileType.Pot
        });

    protected override void WriteOutput(IConvertibleDocument data, Stream outStream, CancellationToken cancellationToken = default)
    {
        // The document must be a PresentationConverter6; any other type throws
        // InvalidCastException.
        var streamdata = (PresentationConverter6)data;

        // Layout slides with a null or empty name are given an empty string; named layouts are
        // left unchanged.
        foreach (var layouts in streamdata.GetPresentation().LayoutSlides) {
            if (!string.IsNullOrEmpty(layouts.Name))
                continue;
            layouts.Name = "";
        }


        var format = GetSaveFormat(streamdata.GetPresentation());
        streamdata.GetPresentation().Save(outStream, format);
    }

    protected override void WriteOutputPage(IConvertibleDocument data, Stream outStream, int page, CancellationToken cancellationToken = default)
    {
        // SlidesExport does the per-slide work and calls PresentationSaveFormat to save with the
        // chosen format.
        SlidesExport.ExportSlide(data, outStream, page, PresentationSaveFormat);
    }

    private void PresentationSaveFormat(Stream outStream, Presentation presentation)
    {
        var format = GetSaveFormat(presentation);
        presentation.Save(outStream, format);
    }
}
