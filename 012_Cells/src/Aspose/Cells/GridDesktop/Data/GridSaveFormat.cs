/*
 * Save format options with explicit, non-contiguous integer values; CSV starts at one, so zero
 * names no member.
 */
namespace Aspose.Cells.GridDesktop.Data;
public enum GridSaveFormat
{
    CSV = 1,
    Excel2003 = 5,
    Excel2007 = 6,
    XLSM = 7,
    XLTX = 8,
    XLTM = 9,
    TABDELIMITED = 11,
    HTML = 12,
    PDF = 13,
    ODS = 14,
    SpreadsheetML = 15,
    XLSB = 16,
    MHTML = 17,
    XPS = 20,
    TIFF = 21,
    SVG = 22,
    DIF = 30
}
