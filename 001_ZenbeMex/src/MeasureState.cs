/// <summary>
/// Mutable holder for a start, a length, four weights, and width, height and depth values.
/// </summary>
internal sealed class MeasureState
{
    public MeasureState()
    {
    }
    public int Start;
    public int[] Weights = new int[4];
    public int Length;
    public int Width;
    public int Height;
    public int Depth;
}
