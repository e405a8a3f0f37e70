/*
 * Handles an offset record by calling Offset with its X and Y on the object that options.mlc
 * returns, then returns IntRect2.njm().
 */
using System.Drawing;

internal sealed class OffsetElement : BoundsConverter
{
    public OffsetElement()
    {
    }

    internal override IntRect2 ApplyOffset(RecordBase4 record, Graphics graphics, DrawOptions options)
    {
        OffsetElement2 element = (OffsetElement2)record;
        options.mlc().Offset(element.OffsetX(), element.OffsetY());
        return IntRect2.njm();
    }
}
