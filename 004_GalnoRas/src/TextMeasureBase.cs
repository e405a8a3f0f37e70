/// <summary>
/// Abstract ComparisonNode3 whose subclasses supply a string Label.
/// </summary>
internal abstract class TextMeasureBase : ComparisonNode3
{
    internal abstract string Label();
}
