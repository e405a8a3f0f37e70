/// <summary>
/// Mutable value type holding two int coordinates; because it is a struct, each assignment produces
/// an independent copy.
/// </summary>
internal struct PointPair
{
    public int X;
    public int Y;
}
