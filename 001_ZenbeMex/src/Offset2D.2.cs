/// <summary>
/// Immutable pair of horizontal and vertical float offsets, fixed at construction and read through
/// two getters.
/// </summary>
internal sealed class Offset2D
{
    private readonly float horizontal;
    private readonly float vertical;

    internal Offset2D(float horizontal, float vertical)
    {
        this.horizontal = horizontal;
        this.vertical = vertical;
    }

    internal float GetHorizontal()
    {
        return horizontal;
    }

    internal float GetVertical()
    {
        return this.vertical;
    }
}
