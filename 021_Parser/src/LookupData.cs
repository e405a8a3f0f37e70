/// <summary>
/// Static holder of a two-dimensional byte grid, two strings, and int width and height values.
/// </summary>
internal static class LookupData
{
    internal static readonly byte[,] Grid;
    internal static readonly string Label;
    internal static readonly string Suffix;
    internal static readonly int Width;
    internal static readonly int Height;
}
