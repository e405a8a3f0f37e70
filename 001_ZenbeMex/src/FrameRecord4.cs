/*
 * Holds a record read from a reader: a colour-code kind followed by a floating-point rectangle.
 */
using System.Drawing;

internal sealed class FrameRecord4 : RecordBase3
{
    #region Construction

    public FrameRecord4()
    {
    }

    #endregion

    #region Properties

    public RectangleF GetBounds()
    {
        return bounds;
    }

    private void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public ColorCode GetKind()
    {
        return kind;
    }

    private void SetKind(ColorCode value)
    {
        kind = value;
    }

    #endregion

    protected override void ReadContent()
    {
        // The kind is read before the bounds, and both come from the same sequential reader, so
        // swapping these lines would misread both values.
        SetKind((ColorCode)this.GetReader().ReadInt32());
        SetBounds((RectangleF)this.GetReader().ReadRectangle());
    }

    #region Fields

    private RectangleF bounds;
    private ColorCode kind;

    #endregion
}
