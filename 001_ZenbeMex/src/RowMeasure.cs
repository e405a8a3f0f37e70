/*
 * Lays shape segments out left to right inside one group. It tracks a running horizontal offset
 * and the combined row size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


internal sealed class RowMeasure
{
    // Fields
    private readonly ShapeGroup segments;
    private float offset;
    private SizeF totalSize = SizeF.Empty;

    // Methods
    internal RowMeasure()
    {
        this.segments = new ShapeGroup(null);
    }

    /// <summary>
    /// Each segment's transform is replaced by a new one translated to the current offset. Example:
    /// a first segment 10 wide with spacing 2 sits at 0 and moves the offset to 12. The total size
    /// becomes 12 wide, including the trailing spacing, and as tall as the tallest segment.
    /// </summary>
    internal void AddSegment(ShapeGroup segment, float spacing, SizeF size)
    {
        segment.SetTransform(new TransformMatrix());
        segment.GetTransform().Translate(this.offset, 0f, MatrixOrder.Prepend);
        this.segments.AddChild(segment);
        this.offset += size.Width + spacing;
        this.totalSize = new SizeF(this.offset, Math.Max(this.totalSize.Height, size.Height));
    }

    /// <summary>
    /// Shifts where the next segment starts, but leaves the reported total size unchanged until
    /// another segment is added.
    /// </summary>
    internal void Advance(float distance)
    {
        this.offset += distance;
    }

    internal ShapeGroup GetSegments()
    {
        return this.segments;
    }

    internal SizeF GetTotalSize()
    {
        return this.totalSize;
    }
}
