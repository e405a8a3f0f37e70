/// <summary>
/// Holds a name and an integer from construction and, when visited, writes both through the
/// writer's bkbd.
/// </summary>
internal sealed class KeyValueInstruction : ElementVisitor2
{
    private readonly string name;
    private readonly int value;

    internal KeyValueInstruction(string name, int value)
    {
        this.name = name;
        this.value = value;
    }

    internal override void Visit(Writer writer)
    {
        writer.bkbd(name, value);
    }
}
