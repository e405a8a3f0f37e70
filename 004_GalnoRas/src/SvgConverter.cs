/*
 * Saves a loaded document as SVG, either whole or as a single page. Both paths cast the document
 * to DjvuDocumentLoader and pass its image to Save with options from CreateSvgOptions. CanSaveTo
 * pairs every loadable image format with SVG as the target.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class SvgConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        PairFileTypes(ImageLoadFormats.CanLoad, new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Any other document type fails this cast with an InvalidCastException.
        var loader = (DjvuDocumentLoader)document;
        loader.GetImage().Save(output, CreateSvgOptions(loader.GetImage()));
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        var loader = (DjvuDocumentLoader)document;
        SvgOptions options = CreateSvgOptions(loader.GetImage());
        // The page number is lowered by one before it goes into the range, so page 1 is passed as
        // 0.
        var pageRange = new IntRange(pageNumber - 1, 1);
        options.MultiPageOptions = new DjvuMultiPageOptions(pageRange);
        loader.GetImage().Save(output, options);
    }
}
