/// <summary>
/// Plain mutable holder for a start index, an end index and flag bits.
/// </summary>
internal sealed class LayoutState4
{
    internal int StartIndex;
    internal int EndIndex;
    internal uint Flags;
}
