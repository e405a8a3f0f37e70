/// <summary>
/// Base processor that keeps the processing context passed at construction for its subclasses.
/// </summary>
internal abstract class ProcessorBase2 : IProcessor
{
    protected ProcessingContext context;

    protected ProcessorBase2(ProcessingContext context)
    {
        this.context = context;
    }
}
