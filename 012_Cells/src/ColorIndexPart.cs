/*
 * Wraps one byte code: the base part gets the ErrorTexts description of the byte, and
 * GetColorIndex returns the byte unchanged.
 */
using System.Diagnostics;

internal sealed class ColorIndexPart : PartBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte code;

    public ColorIndexPart(byte b) : base(ErrorTexts.DescribeError(b), null)
    {
        this.code = b;
    }

    public byte GetColorIndex()
    {
        return this.code;
    }
}
