/*
 * Wraps a RectangleF as content, returning it as an object and tagging it with the Rectangle value
 * kind.
 */
using System;
using ZenviNor;

[Serializable]
internal sealed class SerializedRectangle : ContentBase
{
    private RectangleF rectangle;

    public SerializedRectangle(RectangleF rectangle)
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
