/// <summary>
/// Lays elements out from right to left: each arranged element ends at the cursor, and the cursor
/// then moves left by the element's advance. Bounds widen only for elements that have extent. The
/// next row starts below the bounds plus spacing. Its x is the last element's cursor before the
/// move if that element is trailing, else the cursor after it.
/// </summary>
internal sealed class ChainedLineLayout : LayoutLine {
    private float nextRowStart;
    public ChainedLineLayout(System.Drawing.PointF origin) : base(origin) {
        nextRowStart = origin.X;
    }
    public override System.Drawing.RectangleF MeasureBounds(LayoutElement3 element) {
        System.Drawing.RectangleF bounds = GetBounds();
        float height = System.Math.Max(bounds.Height, element.GetHeight());
        float left = bounds.Left;
        float right = bounds.Right;
        if (element.HasExtent()) {
            // Example: bounds span 100–200, cursor 150, width 70, so left becomes min(100, 80) =
            // 80 and right stays 200.
            left = System.Math.Min(left, GetCursorX() - element.GetWidth());
            right = System.Math.Max(right, GetCursorX());
        }
        return new System.Drawing.RectangleF(left, bounds.Y, right - left, height);
    }
    public override void ArrangeItem(LayoutElement3 element) {
        SetBounds(MeasureBounds(element));
        float itemLeft = GetCursorX() - element.GetWidth();
        element.SetLocation(new System.Drawing.PointF(itemLeft, GetBounds().Y));
        GetItems().Add(element);
        float previousCursor = GetCursorX();
        SetCursorX(GetCursorX() - element.GetAdvance());
        nextRowStart = element.IsTrailing() ? previousCursor : GetCursorX();
    }
    public override LayoutLine CreateNextRow(bool isNewParagraph, float spacing) {
        return new LayoutCursor(new System.Drawing.PointF(nextRowStart, GetBounds().Bottom + spacing));
    }
}
