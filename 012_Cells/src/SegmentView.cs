/// <summary>
/// A view on a source that yields not-available values past its limit.
/// </summary>
internal abstract class SegmentView : SequenceBase
{
    /// <summary>
    /// Rows at or beyond the limit are never read from the source.
    /// </summary>
    public override Cell2 GetDatum(int row, int column)
    {
        if (row >= limit)
        {
            return ErrorValue.NotAvailable;
        }
        return source.GetValue(row, column);
    }

    public override bool HasBitAt(int index)
    {
        int columnCount = source.ColumnCount();
        // The flat index is row-major: index 7 with 3 columns maps to row 2, column 1.
        return Contains(index / columnCount, index % columnCount);
    }

    public override int BaseOffset()
    {
        return baseOffset;
    }

    public override int ElementSize()
    {
        return elementSize;
    }

    public override int ByteOffset()
    {
        // For example, segment index 2, element size 4 and start 1 give offset 9.
        return (segmentIndex * elementSize) + segmentStart;
    }

    public override ICursor GetSegment(int index)
    {
        if (index >= limit)
        {
            return new EmptyView(ErrorValue.NotAvailable, source.Context(), 1, elementSize);
        }
        return source.Column(index);
    }

    public override ICursor GetSegmentRange(int index, int start, int length, ValueKind4 kind)
    {
        if (index >= limit)
        {
            return new EmptyView(ErrorValue.NotAvailable, kind, 1, length);
        }
        return source.SliceWithRange(index, start, length, kind);
    }

    public override ICursor GetSegmentAligned(int index)
    {
        // Unlike the other segment accessors, this one applies no limit check.
        return ArrayViewFactory.WrapByLength(source.GetRow(index), baseOffset);
    }

    public override ICursor ReadSegment(int index, int start, int length, ValueKind4 kind)
    {
        // This compares the start position, not the segment index, with the limit.
        if (start >= limit)
        {
            return new EmptyView(ErrorValue.NotAvailable, kind, length, 1);
        }
        if (start + length <= limit)
        {
            return source.ClipRange(index, start, length, kind);
        }
        // A range that straddles the limit is clipped to limit − start values and then wrapped to
        // the requested length; limit 10, start 8 and length 5 clip to 2.
        return ArrayViewFactory.WrapByLength(source.ClipRange(index, start, limit - start, kind), length);
    }
}
