/*
 * An abstract disposable base that keeps a RangeEnumerator source for its subclasses, which must
 * implement TryInitialize and ReleaseHandle.
 */
using ZenviNor;

internal abstract class ResourceHandleBase<T> : DisposableObject
{
    protected readonly RangeEnumerator<T> Source;

    public abstract bool TryInitialize();

    public abstract void ReleaseHandle();

    protected ResourceHandleBase(RangeEnumerator<T> source)
    {
        this.Source = source;
    }
}
