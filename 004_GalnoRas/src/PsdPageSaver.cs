/*
 * Conversion job for image types that ImageLoader7 can load. CanSaveTo pairs those types with
 * word-processing targets, leaving out WordProcessingFileType.ExcludedTargetTypes. The constructor
 * builds an ImageToWordConverter from two option values. Page-by-page output always throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class PsdPageSaver : ConversionJob
{
    private readonly ImageToWordConverter converter;

    public PsdPageSaver(ConverterOptions options) : base(options)
    {
        converter = new ImageToWordConverter(options.bham(), options.bhak());
    }

    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        PairFileTypes(ImageLoader7.CanLoad, FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException("Saving psd by page is not supported.");
    }
}
