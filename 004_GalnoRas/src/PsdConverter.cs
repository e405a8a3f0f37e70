/*
 * Conversion job whose save targets pair each type ImageLoader7 can load with SVG; page-by-page
 * output is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Converts layered images.
/// </summary>
internal sealed class PsdConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        ImageLoader7.CanLoad,
        new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int page, CancellationToken cancellationToken = default)
    {
        // Throws on every call, whatever page or token is passed.
        throw new NotSupportedException("Saving psd by page is not supported.");
    }
}
