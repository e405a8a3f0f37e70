/*
 * Abstract source that opens a stream and reports an int size and whether it is available.
 */
using System.IO;

internal abstract class StreamSource2
{
    [PortingHintAttribute(true)]
    public abstract System.IO.Stream OpenStream();
    public abstract int GetSize();

    public abstract bool IsAvailable();
}
