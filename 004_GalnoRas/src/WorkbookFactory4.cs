/*
 * Loads or creates workbooks, and first passes the load options or the new workbook to
 * ApplyEvaluationMark. That method hands the target, the current license status and an evaluation
 * notice to a shared string processor.
 */
using System.IO;
using Aspose.Cells;

/// <summary>
/// Creates and loads workbooks.
/// </summary>
internal static class WorkbookFactory4
{
    public static Workbook LoadWorkbook(Stream stream, Aspose.Cells.LoadOptions options)
    {
        // The options are processed before the workbook is constructed so that loading uses them.
        ApplyEvaluationMark(options);
        return new Workbook(stream, options);
    }

    public static Workbook CreateWorkbook()
    {
        var workbook = new Workbook();
        ApplyEvaluationMark(workbook);
        return workbook;
    }

    private static void ApplyEvaluationMark(object target)
    {
        var status = LicenseState3.DefaultResources.CheckStatus();
        LazySingleton<SignatureIds>.GetInstance().ProcessString<object>(target, status, "Created with evaluation version of GalnoRas.Foundation.");
    }
}
