/*
 * Saves a loaded diagram as a whole document to an output stream through Aspose.Diagram.
 * Page-by-page output always throws NotSupportedException.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed partial class DiagramSaver2 : ConversionJob
{
    /// <summary>
    /// Pairs each type that DiagramLoader2 can load with each diagram target type, except those in
    /// DiagramFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(DiagramLoader2.CanLoad, FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedTargetTypes));

    protected override void WriteOutput(IConvertibleDocument document, Stream outputStream, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The cast throws if the document was not loaded as a DiagramDocumentInfoLoader.
        DiagramDocumentInfoLoader diagramDocument = (DiagramDocumentInfoLoader)document;
        // The save options are derived from the diagram itself before the diagram is written to
        // the stream.
        Aspose.Diagram.Saving.DiagramSaveOptions saveOptions = CreateSaveOptions(diagramDocument.GetDiagram());
        diagramDocument.GetDiagram().Save(outputStream, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream outputStream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        throw new NotSupportedException("Saving to diagram page by page is not supported");
    }
}
