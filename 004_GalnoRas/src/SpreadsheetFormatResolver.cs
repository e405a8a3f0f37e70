/*
 * Maps the file format reported by the load options to the matching spreadsheet format. Any format
 * type without its own case maps to Unknown.
 */
using Aspose.Cells;
using GalnoRas.Metadata.Formats.Document;

internal sealed class SpreadsheetFormatResolver
{
    /// <summary>
    /// The options are read again on every call, so a later change to them affects the next result.
    /// </summary>
    private readonly LoadOptions3 loadOptions;

    public SpreadsheetFormatResolver(LoadOptions3 options)
    {
        loadOptions = options;
    }

    public SpreadsheetFormat GetSpreadsheetFormat()
    {
        switch (loadOptions.FileFormat())
        {
            // Excel95 and Excel97To2003 both map to the same Xls format.
            case FileFormatType.Excel95:
            case FileFormatType.Excel97To2003:
                return SpreadsheetFormat.Xls;
            case FileFormatType.Xlsb:
                return SpreadsheetFormat.Xlsb;
            case FileFormatType.Xlsx:
                return SpreadsheetFormat.Xlsx;
            case FileFormatType.Xlsm:
                return SpreadsheetFormat.Xlsm;
            case FileFormatType.Xltm:
                return SpreadsheetFormat.Xltm;
            case FileFormatType.Xltx:
                return SpreadsheetFormat.Xltx;
            case FileFormatType.Xlt:
                return SpreadsheetFormat.Xlt;
            case FileFormatType.Ods:
                return SpreadsheetFormat.Ods;
            // A generic Ooxml type is reported as Xlsx only when the options report IsEnabled.
            // Otherwise it is Unknown.
            case FileFormatType.Ooxml:
                if (loadOptions.IsEnabled())
                {
                    return SpreadsheetFormat.Xlsx;
                }

                return SpreadsheetFormat.Unknown;
            default:
                return SpreadsheetFormat.Unknown;
        }
    }
}
