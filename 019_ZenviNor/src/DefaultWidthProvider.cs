/// <summary>
/// Reports a fixed width of 332 for this item kind.
/// </summary>
internal sealed class DefaultWidthProvider : ItemKindBase
{
    internal override double GetWidth()
    {
        return 332d;
    }
}
