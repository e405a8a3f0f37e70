/*
 * Both LoadWorkbook overloads first pass the load options, the IsLicenseValid result and an
 * evaluation notice to SignatureIds.ProcessString. Only then do they build the Workbook from the
 * stream or file name with those same options.
 */
using Aspose.Cells;
using System.IO;

internal static class WorkbookLoader
{
    public static Workbook LoadWorkbook(Stream inputStream, LoadOptions loadOptions)
    {
        ApplyLicenseState(loadOptions, LicenseManager.IsLicenseValid());
        return new Workbook(inputStream, loadOptions);
    }

    public static Workbook LoadWorkbook(string fileName, LoadOptions loadOptions)
    {
        ApplyLicenseState(loadOptions, LicenseManager.IsLicenseValid());
        return new Workbook(fileName, loadOptions);
    }

    private static void ApplyLicenseState(LoadOptions loadOptions, bool isLicensed)
    {
        LazySingleton<SignatureIds>.GetInstance().ProcessString(loadOptions, isLicensed, RedactionProductInfo.GetInstance2().GetEvaluationNotice());
    }
}
