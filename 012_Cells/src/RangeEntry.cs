/// <summary>
/// Width, height and caption for a range.
/// </summary>
internal sealed class RangeEntry
{
    internal int Width;
    internal int Height;
    internal string Caption;
}
