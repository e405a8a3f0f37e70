using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Email.PersonalInfo.VCard;

/// <summary>
/// Excel generator for VCard
/// </summary>
internal static class VCardExporter
{
    /// <summary>
    /// Save as Excel
    /// </summary>
    /// <param name="stream">Stream to save the file</param>
    /// <param name="contacts">VCard old contacts</param>
    public static void SaveAsSpreadsheet(Stream stream, List<VCardContact> contacts)
    {
        // The workbook is disposed after saving. The stream is only written to; the caller still
        // owns it.
        using (var workbook = BuildWorkbook(contacts))
        {
            workbook.Save(stream, SaveFormat.Xlsx);
        }
    }

    /// <summary>
    /// Save as PDF
    /// </summary>
    /// <param name="stream">Stream to save the file</param>
    /// <param name="contacts">VCard old contacts</param>
    public static void SaveAsPdf(Stream stream, List<VCardContact> contacts)
    {
        using (var workbook = BuildWorkbook(contacts))
        {
            var options = new PdfSaveOptions();
            // Fits all columns of each sheet onto one page width in the PDF.
            options.AllColumnsInOnePagePerSheet = true;
            workbook.Save(stream, options);
        }
    }

    /// <summary>
    /// Excel generator function, extracts and processes the VCard contacts
    /// </summary>
    /// <param name="contacts">VCard old contacts to work with</param>
    private static Workbook BuildWorkbook(List<VCardContact> contacts)
    {
        var ret = LoaderFactory2.CreateWorkbook();
        var sheet = ret.Worksheets[0];
        // Data rows are imported from row index 1 without generated headers, leaving the first row
        // for the header cells written below. The A1:H1 labels are set by hand, so they must line
        // up with the imported property order.
        var records = VCardRecord2.FromContacts(contacts);
        // List of contacts
        sheet.Cells.ImportCustomObjects(
            records, // contact records list
            null, // all properties
            false, // insert column headers
            1, // firstRow
            0, // firstCol
            contacts.Count, // numberOfRows
            true, // insertRows
            "dd/mm/yyyy", // dateFormatString
            false // convertStringToNumber
        );

        // Add header cells
        sheet.Cells["A1"].PutValue("First Name");
        sheet.Cells["B1"].PutValue("Last Name");
        sheet.Cells["C1"].PutValue("Display Name");
        sheet.Cells["D1"].PutValue("Job Title");
        sheet.Cells["E1"].PutValue("Company");
        sheet.Cells["F1"].PutValue("Address");
        sheet.Cells["G1"].PutValue("Email");
        sheet.Cells["H1"].PutValue("Phone");

        // Runs after both headers and data are written, so column widths cover both.
        sheet.AutoFitColumns();

        return ret;
    }
}
