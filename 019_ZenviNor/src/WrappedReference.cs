/*
 * Wraps a ShapeBuilder as serializable content: GetContent returns the stored builder itself, and
 * GetMetadata always reports the Shape kind.
 */
using System;

[Serializable]
internal sealed class WrappedReference : ContentBase
{
    private ShapeBuilder _shape;

    public WrappedReference(ShapeBuilder shape)
    {
        _shape = shape;
    }

    public override object GetContent()
    {
        return _shape;
    }

    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.Shape;
    }
}
