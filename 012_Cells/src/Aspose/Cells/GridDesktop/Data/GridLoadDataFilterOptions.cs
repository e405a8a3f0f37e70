/*
 * Bit flags choosing which parts of a workbook to load; All sets every bit below the sign bit.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridLoadDataFilterOptions
    {
        All = 0x7fffffff,
        CellBlank = 1,
        CellString = 2,
        CellNumeric = 4,
        CellError = 8,
        CellBool = 0x10,
        /// <summary>
        /// CellValue is the OR of the five single cell-type bits: 1|2|4|8|0x10 = 0x1f.
        /// </summary>
        CellValue = 0x1f,
        Formula = 0x20,
        /// <summary>
        /// CellData combines CellValue, Formula and Style: 0x1f|0x20|0x4000000 = 0x400003f.
        /// </summary>
        CellData = 0x400003f,
        Chart = 0x100,
        Drawing = 0x18000300,
        MergedArea = 0x400,
        ConditionalFormatting = 0x800,
        DataValidation = 0x1000,
        PivotTable = 0x2000,
        Table = 0x4000,
        Hyperlinks = 0x8000,
        SheetSettings = 0x10000,
        SheetData = 0x180fffff,
        BookSettings = 0x100000,
        /// <summary>
        /// Settings joins SheetSettings and BookSettings: 0x10000|0x100000 = 0x110000.
        /// </summary>
        Settings = 0x110000,
        XmlMap = 0x200000,
        Structure = 0x400000,
        DocumentProperties = 0x800000,
        DefinedNames = 0x1000000,
        VBA = 0x2000000,
        Style = 0x4000000,
        Picture = 0x8000000,
        OleObject = 0x10000000,
        Revision = 0x20000000,
    }
}
