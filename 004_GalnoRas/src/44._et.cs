/// <summary>
/// Detects a stream's spreadsheet format and builds a SpreadsheetRootPackage from the detected load
/// format, type and encryption flag. Detected formats outside the accepted set produce null.
/// </summary>
internal sealed class SpreadsheetLoader2 : MetadataPackageLoader {
    /// <summary>
    /// Raw FileFormatType values that are compared against the type reported by detection.
    /// </summary>
    private const Aspose.Cells.FileFormatType EncryptedContainerFormat = (Aspose.Cells.FileFormatType)46;
    private const Aspose.Cells.FileFormatType LegacyExcelFormat = (Aspose.Cells.FileFormatType)22;

    internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat() {
        return GalnoRas.Metadata.Common.FileFormat.Spreadsheet;
    }
    protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions) {
        Aspose.Cells.FileFormatInfo info = Aspose.Cells.FileFormatUtil.DetectFileFormat(stream);
        Aspose.Cells.LoadFormat loadFormat = info.LoadFormat;
        Aspose.Cells.FileFormatType formatType = info.FileFormatType;
        bool isEncrypted = info.IsEncrypted;
        // An encrypted stream of this type is accepted at once, before any load-format check, even
        // when its load format is Unknown.
        if (info.IsEncrypted && info.FileFormatType == EncryptedContainerFormat) {
            return CreatePackage(stream, loadOptions, loadFormat, formatType, isEncrypted);
        }
        // An Unknown load format is resolved from the file type. Only LegacyExcelFormat maps to
        // Excel97To2003, and every other type stays Unknown and is rejected below.
        if (loadFormat == Aspose.Cells.LoadFormat.Unknown) {
            loadFormat = ResolveLoadFormat(formatType);
        }
        // Only these four load formats are accepted. Anything else returns null, which callers
        // must handle.
        if (loadFormat == Aspose.Cells.LoadFormat.Excel97To2003 || loadFormat == Aspose.Cells.LoadFormat.Xlsx || loadFormat == Aspose.Cells.LoadFormat.Ods || loadFormat == Aspose.Cells.LoadFormat.Xlsb) {
            return CreatePackage(stream, loadOptions, loadFormat, formatType, isEncrypted);
        }
        return null;
    }
    private static Aspose.Cells.LoadFormat ResolveLoadFormat(Aspose.Cells.FileFormatType formatType) {
        if (formatType == LegacyExcelFormat) {
            return Aspose.Cells.LoadFormat.Excel97To2003;
        }
        return Aspose.Cells.LoadFormat.Unknown;
    }
    private GalnoRas.Metadata.Formats.Document.SpreadsheetRootPackage CreatePackage(System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions, Aspose.Cells.LoadFormat loadFormat, Aspose.Cells.FileFormatType formatType, bool isEncrypted) {
        // The detected values travel with the package in LoadOptions3, beside the caller's own
        // load options.
        LoadOptions3 options = new LoadOptions3(loadFormat, formatType, isEncrypted);
        return new GalnoRas.Metadata.Formats.Document.SpreadsheetRootPackage(stream, options, loadOptions);
    }
}
