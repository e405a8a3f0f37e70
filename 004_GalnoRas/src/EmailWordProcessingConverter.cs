/*
 * Declares which conversions to word-processing formats are offered, pairing each type in
 * FileTypeCatalog.CanLoad with every word-processing type except ExcludedTargetTypes. Page-by-page
 * output is refused, because WriteOutputPage always throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class EmailWordProcessingConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileTypeCatalog.CanLoad, FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int page, System.Threading.CancellationToken cancellationToken = default)
    {

        throw new NotSupportedException("Saving email to word processing by page is not supported");
    }
}
