/*
 * Saves a loaded diagram as XPS, either as the whole document or as one page. Both paths cast the
 * document to the diagram loader and pass the diagram to Save with options built from that same
 * diagram.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Diagram.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class DiagramXpsSaver : ConversionJob
{
    /// <summary>
    /// Pairs each diagram type the loader accepts with XPS as the only target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(DiagramLoader2.CanLoad, new FileType[] { PageDescriptionLanguageFileType.Xps });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        DiagramDocumentInfoLoader loader = (DiagramDocumentInfoLoader)document;
        loader.GetDiagram().Save(output, CreateXpsSaveOptions(loader.GetDiagram()));
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        DiagramDocumentInfoLoader loader = (DiagramDocumentInfoLoader)document;
        XPSSaveOptions options = CreateXpsSaveOptions(loader.GetDiagram());
        // Page numbers come in 1-based and PageIndex is 0-based, so page 1 becomes index 0;
        // PageCount of 1 limits the output to that page.
        options.PageIndex = pageNumber - 1;
        options.PageCount = 1;
        loader.GetDiagram().Save(output, options);
    }
}
