/// <summary>
/// Load request for spreadsheet formats. Each constructor forwards its arguments to the base and
/// then builds CellsLoadOptions from the inherited ucl and ucm, so these are read only after the
/// base constructor has run.
/// </summary>
internal sealed class WorkbookLoadRequest : LoadOptionsBase
{
    public Aspose.Cells.LoadOptions CellsLoadOptions;

    public WorkbookLoadRequest(DocumentFormat format, string name)
        : base(format, name)
    {
        this.CellsLoadOptions = LoadOptionsFactory.CreateCellsLoadOptions(ucl, ucm);
    }

    public WorkbookLoadRequest(DocumentFormat format, string name, bool flag)
        : base(format, name, flag)
    {
        this.CellsLoadOptions = LoadOptionsFactory.CreateCellsLoadOptions(ucl, ucm);
    }

    public WorkbookLoadRequest(DocumentFormat format, string name, string value, bool flag)
        : base(format, name, value, flag)
    {
        this.CellsLoadOptions = LoadOptionsFactory.CreateCellsLoadOptions(ucl, ucm);
    }

}
