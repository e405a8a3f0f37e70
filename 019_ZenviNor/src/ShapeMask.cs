/*
 * Serializable content holder that returns the ShapeBuilder given at construction as its content
 * and reports ValueKind8.All as its metadata.
 */
using System;

[Serializable()]
internal sealed class ShapeMask : ContentBase
{
    private ShapeBuilder content;
    public ShapeMask(ShapeBuilder content)
    {
        this.content = content;
    }
    public override object GetContent()
    {
        return this.content;
    }
    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.All;
    }
}
