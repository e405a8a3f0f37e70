/*
 * Pairs every type SvgLoader can load with PSB as a save target, and refuses page-by-page output.
 */
using System.IO;
using System.Threading;

using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Common implementation of the converter to PSB format.
/// </summary>
internal sealed class SvgToPsbConverter : 
    ConversionJob
{
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<FileType, FileType>> CanSaveTo =
        PairFileTypes(SvgLoader.CanLoad, new FileType[] { ImageFileType.Psb });

    protected override void WriteOutputPage(IConvertibleDocument package, Stream outputStream, int pageNumber, CancellationToken cancellationToken = default)
    {
        // Every call throws NotSupportedException, whatever the page number or token.
        throw new System.NotSupportedException("Saving svg to psb by page is not supported");
    }
}
