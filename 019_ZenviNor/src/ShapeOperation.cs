/*
 * Forwards every record, cast to an extended record, to ApplyShape, and gives subclasses a
 * rectangle normalizer.
 */
using System;

internal abstract class ShapeOperation : ForwardingRenderer {
    protected abstract void ApplyShape(ExtendedRecord5 record, DeviceContext deviceContext);

    public override void RenderTo(FileCacheKey fileCacheKey, DeviceContext deviceContext) {
        ApplyShape((ExtendedRecord5)fileCacheKey, deviceContext);
    }

    /// <summary>
    /// A negative size flips to the other side, so left 10 with width -4 gives left 6, width 4.
    /// Math.Abs throws OverflowException for int.MinValue.
    /// </summary>
    protected IntRectangle NormalizeRect(int left, int top, int width, int height) {
        if (width < 0) {
            left = left + width;
            width = Math.Abs(width);
        }

        if (height < 0) {
            top = top + height;
            height = Math.Abs(height);
        }

        return new IntRectangle(left, top, width, height);
    }
}
