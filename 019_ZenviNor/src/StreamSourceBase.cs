/*
 * Base for sources that open a stream and read an object from it. It keeps a position value that
 * callers get and set, and reports support by default.
 */
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class StreamSourceBase
{
    private long position;

    public abstract System.IO.Stream OpenStream();

    public abstract object ReadObject();

    public virtual bool IsSupported()
    {
        return true;
    }

    public long GetPosition()
    {
        return position;
    }

    public void SetPosition(long value)
    {
        position = value;
    }
}
