/*
 * Picks the MIME type string for the spreadsheet format recorded in the given load options. The
 * format is read afresh on each call.
 */
using Aspose.Cells;

internal sealed class ExcelMimeTypeProvider
{
    private readonly LoadOptions3 loadOptions;

    public ExcelMimeTypeProvider(LoadOptions3 loadOptions)
    {
        this.loadOptions = loadOptions;
    }

    public string GetMimeType()
    {
        switch (loadOptions.FileFormat())
        {
            case FileFormatType.Excel97To2003:
                return "application/vnd.ms-excel";
            case FileFormatType.Xlsx:
                return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            case FileFormatType.Xlsm:
                return "application/vnd.ms-excel.sheet.macroEnabled.12";
            case FileFormatType.Xltm:
                return "application/vnd.ms-excel.template.macroEnabled.12";
            case FileFormatType.Xltx:
                return "application/vnd.openxmlformats-officedocument.spreadsheetml.template";
            case FileFormatType.Xlsb:
                return "application/vnd.ms-excel.sheet.binary.macroEnabled.12";
            // Any format without a case of its own falls back to the same type returned for
            // Excel97To2003.
            default:
                return "application/vnd.ms-excel";
        }
    }
}
