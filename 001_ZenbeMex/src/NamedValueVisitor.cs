/// <summary>
/// Stores a name and an integer and, when visited, hands both to the writer's bkbc.
/// </summary>
internal sealed class NamedValueVisitor : ElementVisitor2
{
    private readonly string name;
    private readonly int value;

    internal NamedValueVisitor(string name, int value)
    {
        this.name = name;
        this.value = value;
    }

    internal override void Visit(Writer writer)
    {
        writer.bkbc(name, value);
    }
}
