/// <summary>
/// Holds integer left, top, right and bottom margins.
/// </summary>
internal sealed class Margins2
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}
