/*
 * Abstract ICounterSet base that forwards every call to a wrapped inner instance, so subclasses
 * override only the members they change. The only state besides inner is cachedCount. Just two
 * calls change it: Resize(int, int) and Commit. After forwarding, both re-read Fill() into
 * cachedCount. Because Fill is virtual, a subclass override supplies that cached value.
 */
using System.Runtime.CompilerServices;

internal abstract class ForwardingWrapper : ICounterSet
{
    [SpecialName]
    public virtual int Measure()
    {
        return inner.Measure();
    }

    [SpecialName]
    public virtual int Offset()
    {
        return inner.Offset();
    }

    [SpecialName]
    public virtual int Resize()
    {
        return inner.Resize();
    }

    [SpecialName]
    public virtual int Clip()
    {
        return inner.Clip();
    }

    [SpecialName]
    public virtual int Scale()
    {
        return inner.Scale();
    }

    [SpecialName]
    public virtual int Rotate()
    {
        return inner.Rotate();
    }

    [SpecialName]
    public virtual int Skew()
    {
        return inner.Skew();
    }

    [SpecialName]
    public virtual int Fill()
    {
        return inner.Fill();
    }

    [SpecialName]
    public virtual int Stroke()
    {
        return inner.Stroke();
    }

    [SpecialName]
    public virtual int Warp()
    {
        return inner.Warp();
    }

    [SpecialName]
    public virtual int Reset()
    {
        return inner.Reset();
    }

    [SpecialName]
    public virtual int Flush()
    {
        return inner.Flush();
    }

    public virtual int Measure(int value)
    {
        return inner.Measure(value);
    }

    public virtual int Offset(int value)
    {
        return inner.Offset(value);
    }

    public virtual int Measure(int first, int second)
    {
        return inner.Measure(first, second);
    }

    public virtual int Offset(int first, int second)
    {
        return inner.Offset(first, second);
    }

    public virtual int Resize(int value)
    {
        return inner.Resize(value);
    }

    public virtual int Clip(int value)
    {
        return inner.Clip(value);
    }

    public virtual int Scale(int value)
    {
        return inner.Scale(value);
    }

    /// <summary>
    /// The count is refreshed after the inner resize, so it reflects the new size. Doing it first
    /// would cache the old value.
    /// </summary>
    public virtual void Resize(int first, int second)
    {
        inner.Resize(first, second);
        cachedCount = Fill();
    }

    /// <summary>
    /// Like the two-argument Resize, this commits on inner first and only then re-reads Fill, so
    /// the cached count matches the committed state.
    /// </summary>
    public virtual void Commit()
    {
        inner.Commit();
        cachedCount = Fill();
    }

    public virtual GridPoint2 Measure(GridPoint2 point)
    {
        return inner.Measure(point);
    }

    public virtual int Rotate(int value)
    {
        return inner.Rotate(value);
    }

    public virtual int Skew(int value)
    {
        return inner.Skew(value);
    }

    public virtual GridPoint2 Offset(GridPoint2 point)
    {
        return inner.Offset(point);
    }

    public virtual int Release()
    {
        return inner.Release();
    }

    /// <summary>
    /// Starts at 0 and changes only in Resize(int, int) and Commit, so it holds whatever Fill
    /// returned at the last of those calls.
    /// </summary>
    protected internal int cachedCount;
    protected internal ICounterSet inner;

    /// <summary>
    /// The wrapped instance is stored as given. Every forwarding member dereferences it on each
    /// call.
    /// </summary>
    protected internal ForwardingWrapper(ICounterSet wrapped)
    {
        inner = wrapped;
    }
}
