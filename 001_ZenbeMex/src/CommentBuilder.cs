/// <summary>
/// Adds no members; it only passes a ChartContext4 to the ThemeColorStyle3 constructor.
/// </summary>
internal sealed class CommentBuilder : ThemeColorStyle3
{
    internal CommentBuilder(ChartContext4 d)
        : base(d)
    {
    }
}
