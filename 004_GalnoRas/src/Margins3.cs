/// <summary>
/// Four integer margins, fixed at construction in left, top, right, bottom order.
/// </summary>
internal struct Margins3 {
    public readonly int Left;

    public readonly int Top;

    public readonly int Right;

    public readonly int Bottom;

    public Margins3(int left, int top, int right, int bottom) {
    Left = left;
    Top = top;
    Right = right;
    Bottom = bottom;
}
}
