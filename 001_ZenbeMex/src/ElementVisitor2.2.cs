/// <summary>
/// Abstract base whose subclasses implement Visit to act on a Writer.
/// </summary>
internal abstract class ElementVisitor2
{
    internal abstract void Visit(Writer writer);

    protected ElementVisitor2()
    {
    }
}
