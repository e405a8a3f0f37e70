/*
 * Wraps a RectangleF as serializable content: GetContent hands back the stored value boxed as
 * object, and GetMetadata tags it as a Rectangle.
 */
using System;
using ZenviNor;

[Serializable]
internal sealed class BoxedRectangle : ContentBase
{
    private RectangleF rectangle;

    public BoxedRectangle(RectangleF rectangle)
    {
        this.rectangle = rectangle;
    }

    public override object GetContent()
    {
        return rectangle;
    }

    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.Rectangle;
    }
}
