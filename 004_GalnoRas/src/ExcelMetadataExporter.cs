/*
 * Writes a metadata property tree into a single-sheet workbook and saves it to a stream or file
 * path in the configured format. GenerateSpreadsheet starts the recursive walk at row 0. Each
 * property gets one row, with its name, value type and joined value in columns 0 to 2. Each nested
 * package gets an italic merged header row followed by its own properties. A row counter passed by
 * ref carries the next free row through every recursive call. When the export options ask for it,
 * each nested package's rows are grouped and collapsed under its header.
 */
using System.IO;

using Aspose.Cells;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Export;

internal sealed class ExcelMetadataExporter : MetadataWriterBase
{
    private readonly SaveFormat saveFormat;
    private readonly ExcelExportOptions exportOptions;

    internal ExcelMetadataExporter(
        System.Collections.Generic.IEnumerable<MetadataProperty> properties, 
        SaveFormat saveFormat, 
        ExcelExportOptions exportOptions) : base(properties)
    {
        this.saveFormat = saveFormat;
        this.exportOptions = exportOptions;
    }
    
    /// <summary>
    /// Each Save builds a fresh workbook and disposes it once written, so calling both overloads
    /// generates the sheet twice.
    /// </summary>
    internal override void Save(Stream stream)
    {
        using (Workbook workbook = GenerateSpreadsheet())
        {
            workbook.Save(stream, saveFormat);
        }    
    }

    internal override void Save(string filePath)
    {
        using (Workbook workbook = GenerateSpreadsheet())
        {
            workbook.Save(filePath, saveFormat);
        }
    }

    private Workbook GenerateSpreadsheet()
    {
        int row;

        Workbook workbook = WorkbookDocument2.CreateWorkbook();
        // Removes whatever sheets the new workbook starts with, so the output holds only the
        // Metadata sheet.
        workbook.Worksheets.Clear();
        Worksheet worksheet = workbook.Worksheets.Add("Metadata");
        row = 0;
        // all is false at the top level, so root properties are never grouped; only nested
        // packages are.
        WriteRootMetadataPackageAndProperties(worksheet, ref row, GetProperties(), false);
        // Outline summary rows sit above their groups, which matches the package header row
        // written before its properties.
        worksheet.Outline.SummaryRowBelow = false;
        worksheet.AutoFitColumns(0, 2);
        return workbook;
    }

    /// <summary>
    /// Writes a package's type name as an italic header merged across columns 0 to 2, then writes
    /// its properties from the next row with grouping allowed. A null package writes nothing and
    /// leaves row unchanged.
    /// </summary>
    private void WriteRootMetadataPackageAndPropertiesInternal(
        Worksheet sheet, ref int row, MetadataPackage package, bool all)
    {
        if (package != null)
        {
            sheet.Cells.Merge(row, 0, 1, 3);
            Cell cell = sheet.Cells[row, 0];
            cell.PutValue(package.GetType().Name);
            Style style = cell.GetStyle();
            style.Font.IsItalic = true;
            cell.SetStyle(style);
            row++;
            WriteRootMetadataPackageAndProperties(sheet, ref row, package, all);
        }
    }

    private void WriteRootMetadataPackageAndProperties(
        Worksheet sheet, ref int row,
        System.Collections.Generic.IEnumerable<MetadataProperty> properties, bool all)
    {
        // Start row of this level, used afterwards as the first row of the group.
        int curRow = row;
        MetadataProperty prop;
        System.Collections.Generic.List<MetadataPackage> packages;
        System.Collections.Generic.List<object> plainArray;
        PropertyValue[] array;

        foreach (MetadataProperty property in properties)
        {
            if (property == null)
            {
                continue;
            }
            prop = property;

            sheet.Cells[row, 0].PutValue(prop.Name);

            if (prop.Value != null && !prop.Value.IsNull())
            {
                sheet.Cells[row, 1].PutValue(prop.Value.Type.ToString());

                switch (prop.Value.Type)
                {
                    case MetadataPropertyType.Metadata:
                        // Moves past the property's own row, so the package header lands on the
                        // next row.
                        row++;
                        WriteRootMetadataPackageAndPropertiesInternal(sheet, ref row, (MetadataPackage)prop.Value.RawValue, all: true);
                        continue;
                    case MetadataPropertyType.MetadataArray:
                        WriteMetadataPackages(sheet, ref row, (MetadataPackage[])prop.Value.RawValue);
                        continue;
                    case MetadataPropertyType.PropertyValueArray:
                        array = (PropertyValue[])prop.Value.RawValue;
                        if (array == null) continue;
                        packages = new System.Collections.Generic.List<MetadataPackage>();
                        plainArray = new System.Collections.Generic.List<object>();
                        foreach (var item in array)
                        {
                            if (item.Type == MetadataPropertyType.Metadata)
                            {
                                packages.Add((MetadataPackage)item.RawValue);
                            }
                            else
                            {
                                plainArray.Add(item.RawValue);
                            }
                        }
                        // Plain values take precedence: when any exist, they are joined into
                        // column 2 and the nested packages collected here are not written.
                        if (plainArray.Count > 0)
                        {
                            sheet.Cells[row, 2].PutValue(GetContainer().Join(plainArray.ToArray()));
                            row++;
                            continue;
                        }
                        else if (packages.Count > 0)
                        {
                            row++;
                            WriteMetadataPackages(sheet, ref row, packages.ToArray());
                            continue;
                        }
                        else
                        {
                            row++;
                            continue;
                        }
                    default:
                        sheet.Cells[row, 2].PutValue(GetContainer().Join(prop.Value.RawValue));
                        row++;
                        continue;
                }
            }
            row++;
        }

        // Example: properties written in rows 4 to 6 leave row at 7, so rows 4 to 6 are grouped
        // under the header in row 3.
        if (exportOptions != null && exportOptions.GroupCells)
        {
            WhimGroupCells(sheet, curRow, row, all);
        }
    }

    /// <summary>
    /// Moves past the property's row, then writes each package in order under its own header; null
    /// entries are skipped by the inner method.
    /// </summary>
    private void WriteMetadataPackages(Worksheet sheet, ref int row, MetadataPackage[] packages)
    {
        if (packages == null) return;
        row++;
        foreach (MetadataPackage rmp in packages)
        {
            WriteRootMetadataPackageAndPropertiesInternal(sheet, ref row, rmp, true);
        }
    }

    private void WhimGroupCells(Worksheet sheet, int startRow, int endRow, bool doGroup)
    {
        // endRow is exclusive, so an empty level leaves lastRow below startRow and nothing is
        // grouped. The final true argument hides the grouped rows.
        int lastRow = endRow - 1;
        if (doGroup)
        {
            if (lastRow >= startRow)
            {
                sheet.Cells.GroupRows(startRow, lastRow, true);
            }
        }
    }
}
