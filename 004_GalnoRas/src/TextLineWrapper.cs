/*
 * Adapts a threshold-based segmenter to line wrapping: widths are summed along the shared index,
 * and AccumulateUntilBoundary returns true only after a line break item. A text item that is too
 * wide is cut so its head fits and its tail becomes a new item right after it, first by whole
 * segments, then by code points inside the overflowing segment.
 */
using System.Text;

internal sealed class TextLineWrapper : ThresholdSegmenter
{
    protected override void AccumulateSimpleItems()
    {
        // Adds no more simple items once the running sum is past the threshold.
        if (GetSum() > GetThreshold())
        {
            return;
        }

        base.AccumulateSimpleItems();
    }

    protected override bool AccumulateUntilBoundary()
    {
        IMeasure item = GetItems()[GetIndex()];
        if (item.Alignment == ItemKind2.LineBreak)
        {
            SetSum(GetSum() + item.Width);
            SetIndex(GetIndex() + 1);
            return true;
        }

        // If SplitCurrentItem leaves the item unchanged, the whole wide item is still added below.
        if (item.Width > GetThreshold())
        {
            SplitCurrentItem(GetThreshold());
        }

        IMeasure current = GetItems()[GetIndex()];
        SetSum(GetSum() + current.Width);
        SetIndex(GetIndex() + 1);
        return false;
    }

    private void SplitCurrentItem(double limit)
    {
        IMeasure item = GetItems()[GetIndex()];
        if (item.Alignment != ItemKind2.Text)
        {
            return;
        }

        // Items whose Padding is within the threshold stay whole even when their Width exceeds it.
        if (item.Padding <= GetThreshold())
        {
            return;
        }

        var head = new DefaultKindProvider2();
        var tail = new DefaultKindProvider2();
        double width = 0d;
        bool split = false;
        foreach (IShape2 shape in ((IHolderList)item).Segments)
        {
            if (split)
            {
                tail.AddSegment(shape);
            }
            else if (width + shape.Depth <= limit)
            {
                head.AddSegment(shape);
                width += shape.Depth;
            }
            else
            {
                // The first segment that does not fit is cut to the remaining width, e.g. limit
                // 100 with 70 used leaves 30; every later segment goes to the tail.
                IShape2[] parts = SplitShape(shape, limit - width);
                head.AddSegment(parts[0]);
                if (parts[1] != null)
                {
                    tail.AddSegment(parts[1]);
                }

                split = true;
            }
        }

        if (tail.Segments.Count == 0)
        {
            return;
        }

        GetItems()[GetIndex()] = (IMeasure)head;
        GetItems().Insert(GetIndex() + 1, (IMeasure)tail);
    }

    private static IShape2[] SplitShape(IShape2 shape, double limit)
    {
        // NoWrap segments are never cut and go wholly into the head.
        if (shape.Style == ElementContext.NoWrap)
        {
            return new IShape2[] { shape, null };
        }

        var head = new StringBuilder();
        var tail = new StringBuilder();
        bool split = false;
        foreach (int codePoint in new CodePointEnumerator(shape.ToString()))
        {
            if (split)
            {
                tail.Append(CodePoints.FromCodePoint(codePoint));
            }
            else if (CreateShape(shape, head.ToString() + CodePoints.FromCodePoint(codePoint)).Depth <= limit)
            {
                head.Append(CodePoints.FromCodePoint(codePoint));
            }
            else
            {
                // At least one code point goes to the head, so a single glyph wider than the limit
                // still makes progress.
                if (head.Length == 0)
                {
                    head.Append(CodePoints.FromCodePoint(codePoint));
                }
                else
                {
                    tail.Append(CodePoints.FromCodePoint(codePoint));
                }

                split = true;
            }
        }

        return new IShape2[]
        {
            CreateShape(shape, head.ToString()),
            tail.Length == 0 ? null : CreateShape(shape, tail.ToString())
        };
    }

    private static ShapeElement2 CreateShape(IShape2 shape, string text)
    {
        return new MeasuredText(shape.Outline, shape.Fill, text, shape.Style);
    }

    protected override bool ExceedsThreshold(double value)
    {
        // A sum up to 0.02 over still fits, e.g. threshold 100 accepts a total of 100.02.
        return GetSum() + value > GetThreshold() + 0.02;
    }
}
