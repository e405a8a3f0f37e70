using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Diagram.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class DiagramSaver : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        PairFileTypes(FormatCatalog4.CanLoad, FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedTargetTypes));

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        // The document must be a DiagramMasterCounter here, and the cast throws otherwise.
        Aspose.Diagram.Diagram diagram = DiagramMasterConverter.BuildMasterPages(((DiagramMasterCounter)document).brsy());
        DiagramSaveOptions options = aukv(diagram);
        diagram.Save(output, options);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default)
    {
        // pageNumber is one-based and ExtractMasterPage takes a zero-based index, so page 1
        // becomes 0.
        Aspose.Diagram.Diagram diagram = DiagramMasterConverter.ExtractMasterPage(((DiagramDocumentInfoLoader)document).brsy(), pageNumber - 1);
        DiagramSaveOptions options = aukv(diagram);
        diagram.Save(output, options);
    }
}
