using System.IO;
using Aspose.Cells;

internal static class CellsWorkbookFactory
{
    /// <summary>
    /// Creates a new workbook.
    /// </summary>
    public static Workbook CreateEmptyWorkbook()
    {
        var workbook = new Workbook();
        ApplySettings(workbook);
        return workbook;
    }

    /// <summary>
    /// Creates a workbook using an input stream and load options.
    /// </summary>
    /// <param name="stream">The input stream</param>
    /// <param name="loadOptions">The load options</param>
    public static Workbook CreateWorkbookFromStream(Stream stream, LoadOptions loadOptions)
    {
        ApplySettings(loadOptions);
        return new Workbook(stream, loadOptions);
    }
    
    /// <summary>
    /// Both workbooks and load options pass through the same settings step, which takes the target
    /// as a plain object.
    /// </summary>
    private static void ApplySettings(object optionsBase)
    {
        bool setLoadOption = ReflectionBridge2.Instance.Verify();

        string optionsName = ResourceStrings.GetString(844089445);

        Singleton<SeedKeyProvider>.GetInstance().CompareEncoded(optionsBase, setLoadOption, optionsName);
    }
}
