/*
 * Abstract source of font bytes; derived types supply the stream, the length and an existence
 * check.
 */
using System.IO;

internal abstract class FontDataSource
{
    protected FontDataSource()
    {
    }

    [PortingFlag(true)]
    public abstract Stream OpenStream();

    public abstract int GetLength();

    public abstract bool Exists();
}
