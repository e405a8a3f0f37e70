/// <summary>
/// Holds two sizes and an identifier that starts at the lowest value.
/// </summary>
internal sealed class Dimensions5
{
    public double Width;

    public double Height;

    /// <summary>
    /// long.MinValue marks an identifier that has not been assigned yet.
    /// </summary>
    public long Id = long.MinValue;

    public Dimensions5()
    {
    }
}
