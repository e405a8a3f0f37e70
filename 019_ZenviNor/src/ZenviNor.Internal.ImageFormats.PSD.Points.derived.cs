/*
 * Wraps a RectangleF as serializable content that returns the stored rectangle boxed as an object
 * and reports the Rectangle value kind.
 */
using ZenviNor;
using System;

/// <summary>
/// Serializable rectangle content
/// </summary>
[Serializable]
internal sealed class SerializedRectangle2 : ContentBase
{
    private RectangleF rect;

    public SerializedRectangle2(RectangleF rect)
    {
        this.rect = rect;
    }

    public override object GetContent()
    {
        return rect;
    }

    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.Rectangle;
    }
}
