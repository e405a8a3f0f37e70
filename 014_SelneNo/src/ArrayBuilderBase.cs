/// <summary>
/// Keeps a ParagraphSplitter for subclasses that generate positioned elements from a scale and a
/// start element.
/// </summary>
internal abstract class ArrayBuilderBase
{
    protected ParagraphSplitter owner;

    protected ArrayBuilderBase(ParagraphSplitter owner)
    {
        this.owner = owner;
    }

    public abstract PositionedElement[] Generate(float scale, PositionedElement startPoint);
}
