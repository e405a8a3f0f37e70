/// <summary>
/// Field-only record of an int width and height with no logic.
/// </summary>
internal sealed class Dimensions
{
    internal int Width;

    internal int Height;
}
