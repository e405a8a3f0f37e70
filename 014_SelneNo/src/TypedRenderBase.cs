/// <summary>
/// Disposable base for processors that hold a BlockSink of T0; subclasses supply CanProcess and
/// Process.
/// </summary>
internal abstract class TypedRenderBase<T0> : SelneNo.DisposableObject
{
    //fields
    protected readonly BlockSink<T0> sink;

    public abstract bool CanProcess();

    public abstract void Process();

    protected TypedRenderBase(BlockSink<T0> sink)
    {
        this.sink = sink;
    }
}
