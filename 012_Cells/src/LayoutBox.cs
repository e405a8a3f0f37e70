/// <summary>
/// Holds a rectangle's four float edges, given in order left, top, right, bottom, plus flags and
/// weights left at their defaults.
/// </summary>
internal sealed class LayoutBox {
    internal float Left;
    internal float Top;
    internal float Right;
    internal float Bottom;
    internal bool IsVisible;
    internal bool IsActive;
    internal bool IsFrozen;
    internal float[] Weights;

    public LayoutBox(float a, float b, float c, float d) {
        Left = a;
        Top = b;
        Right = c;
        Bottom = d;
    }
}
