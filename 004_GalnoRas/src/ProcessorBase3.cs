/*
 * Holds the workbook given at construction so that subclasses can read it through GetContext while
 * doing their work in Run.
 */
using System.Runtime.CompilerServices;

internal abstract class ProcessorBase3
{
    private WorkbookDocument2 context;

    public abstract void Run();

    public ProcessorBase3(WorkbookDocument2 workbook)
    {
        SetContext(workbook);
    }

    protected WorkbookDocument2 GetContext()
    {
        return context;
    }

    private void SetContext(WorkbookDocument2 value)
    {
        context = value;
    }
}
