/*
 * A verify holder for an Aspose.Cells Workbook; its OnFinalizeState installs the ExcelLoader
 * instance as the page counter.
 */
using Aspose.Cells;
using GalnoRas.Signature.Domain;

internal sealed class WorkbookSource : VerifyOptionsHolder
{
    private Workbook workbook;

    public Workbook GetWorkbook()
    {
        return this.workbook;
    }

    public void SetWorkbook(Workbook value)
    {
        this.workbook = value;
    }

    internal override void OnFinalizeState()
    {
        this.SetPageCounter((ISaveHandler) SingletonBase<ExcelLoader>.Instance());
    }
}
