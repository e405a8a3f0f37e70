/// <summary>
/// Abstract base for record processors. It holds a handler delegate, fixed at construction, that
/// maps an EmfPlusRecordType to a StrategyBase, and a target element set through SetTarget.
/// Subclasses do the work in Process.
/// </summary>
internal abstract class ProcessorBase
{
    protected HostedElement target;

    protected readonly ProcessHandler handler;

    protected ProcessorBase(ProcessHandler a)
    {
        ((this) . handler)=a;
    }

    public ProcessHandler GetHandler()
    {
        return (handler);
    }

    public void SetTarget(HostedElement a)
    {
        ((this) . target)=a;
    }

    public abstract void Process(FileCacheKey record, DeviceContext context);

    public delegate StrategyBase ProcessHandler(EmfPlusRecordType recordType);
}
