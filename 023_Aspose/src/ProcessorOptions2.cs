/// <summary>
/// Base for renderers. It holds a callback, fixed at construction, that maps an EMF+ record type to
/// a handler, and a target set afterwards. Subclasses implement Render.
/// </summary>
internal abstract class ProcessorOptions2
{
    protected ProcessorBase target;
    protected readonly HandlerDelegate callback;

    public abstract void Render(Record2 record, GraphicsState3 state);

    protected ProcessorOptions2(HandlerDelegate callback)
    {
        this.callback = callback;
    }

    public HandlerDelegate GetCallback()
    {
        return callback;
    }

    public void SetTarget(ProcessorBase value)
    {
        target = value;
    }

    public delegate RecordHandler2 HandlerDelegate(EmfPlusRecordType recordType);
}
