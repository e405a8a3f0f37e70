using System.IO;

/// <summary>
/// Represents Cells document loader subhandler
/// </summary>
internal sealed class ExcelLoader : SingletonBase<ExcelLoader>, ISaveHandler
{
    /// <summary>
    /// Shared through the singleton, so it holds the sheet count of the most recent load.
    /// </summary>
    private int sheetCount;

    public ExcelLoader()
    {
    }

    /// <summary>Gets the total pages count</summary>
    /// <returns>Pages count</returns>
    public int GetSheetCount()
    {
        return sheetCount;
    }

    /// <summary>Sets the total pages count</summary>
    public void SetSheetCount(int value)
    {
        sheetCount = value;
    }

    /// <summary>Loads the document.</summary>
    /// <param name="loadingFileInfo">Loading file info</param>
    public object LoadFromSource(SignatureOperation loadingFileInfo)
    {
        var documentStream = loadingFileInfo.GetHandler().GetStream();
        return LoadFromStream(documentStream, loadingFileInfo);
    }

    public object LoadFromStream(Stream documentStream, SignatureOperation loadingFileInfo)
    {
        return LoadWorkbook(documentStream, loadingFileInfo, (object) false);
    }

    /// <summary>Loads the document.</summary>
    /// <param name="documentStream">The <see cref="T:System.IO.Stream" /> object.</param>
    /// <param name="loadingFileInfo">Loading file info</param>
    /// <param name="state">Additional state.</param>
    /// <returns>Returns a document object.</returns>
    public object LoadWorkbook(Stream documentStream, SignatureOperation loadingFileInfo,
        object  state)
    {
        // Csv sources get an explicit Csv load format. All others use default options.
        Aspose.Cells.LoadOptions loadOptions = loadingFileInfo.GetSource() == FileFormat.Csv ? new Aspose.Cells.LoadOptions(Aspose.Cells.LoadFormat.Csv) : new Aspose.Cells.LoadOptions();
        // The password is applied only when load options exist and the password is non-empty.
        if (loadingFileInfo.GetLoadOptions() != null && !string.IsNullOrEmpty(loadingFileInfo.GetLoadOptions().Password))
        {
            loadOptions.Password = loadingFileInfo.GetLoadOptions().Password;
        }

        Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook(documentStream, loadOptions);
        SetSheetCount(workbook.Worksheets.Count);
        // Stream length is validated only after a successful load, using the loaded sheet count.
        loadingFileInfo.ValidateStreamLength(documentStream, workbook.Worksheets.Count);
        return workbook;
    }
}
