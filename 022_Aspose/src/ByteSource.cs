/*
 * Abstract base for readers that supply bytes one at a time.
 */
using System.Drawing.Drawing2D;

internal abstract class ByteSource
{
    public abstract byte ReadByte();

    protected ByteSource()
    {
    }
}
