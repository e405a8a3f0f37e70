/// <summary>
/// Cursor state whose index and position are set once, at construction.
/// </summary>
internal sealed class IndexedPoint2 : CursorState3 {
    internal IndexedPoint2(int index, System.Drawing.PointF position) {
        SetIndex(index);
        SetPosition(position);
    }
}
