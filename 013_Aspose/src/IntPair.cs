/// <summary>
/// Mutable value type of two integers; its default value has X = 0 and Y = 0.
/// </summary>
internal struct IntPair
{
    public int X;
    public int Y;
}
