/*
 * Abstract stream source that can be opened and cloned and that stores an offset, zero until set;
 * IsAvailable reports true unless a derived type overrides it.
 */
using System.IO;

internal abstract class StreamSource2
{
    private long _offset;

    public StreamSource2()
    {
    }

    public abstract Stream OpenStream();

    public abstract object Clone();

    public virtual bool IsAvailable()
    {
        return true;
    }

    public long GetOffset()
    {
        return _offset;
    }

    public void SetOffset(long offset)
    {
        _offset = offset;
    }
}
