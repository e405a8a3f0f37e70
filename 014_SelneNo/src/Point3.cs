/// <summary>
/// Holds three integer coordinates as internal fields.
/// </summary>
internal sealed class Point3
{
    internal int X;
    internal int Y;
    internal int Z;
}
