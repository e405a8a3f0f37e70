/// <summary>
/// Holds a drawing scale, which defaults to 1, and a palette set from Color2.fghi.
/// </summary>
internal sealed class DisplaySettings
{
    internal float scale = 1f;
    internal Color2 palette = Color2.fghi();
}
