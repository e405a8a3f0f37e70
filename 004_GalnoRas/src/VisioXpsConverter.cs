using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class VisioXpsConverter : ConversionJob {
    /// <summary>
    /// Pairs every format FormatCatalog4 can load with XPS as the only output format.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FormatCatalog4.CanLoad, new FileType[] { PageDescriptionLanguageFileType.Xps });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default) {
        // Save options are created from the diagram after BuildMasterPages has run, so they see
        // the prepared diagram.
        Diagram diagram = DiagramMasterConverter.BuildMasterPages(((DiagramDocumentInfoLoader)(object)document).GetDiagram());
        XPSSaveOptions options = this.CreateSaveOptions(diagram);
        diagram.Save(output, options);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default) {
        // pageNumber is 1-based and the extractor takes a 0-based index, so page 1 maps to index
        // 0.
        Diagram diagram = DiagramMasterConverter.ExtractMasterPage(((DiagramDocumentInfoLoader)(object)document).GetDiagram(), pageNumber - 1);
        XPSSaveOptions options = this.CreateSaveOptions(diagram);
        diagram.Save(output, options);
    }
}
